/*
 * doRequest parses the JSON string with MiniJSON into a dictionary, and the first isDone check
 * wraps that result in a DeSerializeResponseJSON and reports completion.
 */
using System;
using System.Collections.Generic;

namespace GameKit
{
	public class DeSerializeRequestJSON : DeSerializeRequest
	{
		private Dictionary<string, object> dictionary; 

		public string json { get; private set; }

		public DeSerializeRequestJSON(string json, Action<TimeSliceTaskResponse> completeAction){
			this.json = json;
			this.completeAction = completeAction;
		}

		public override void doRequest ()
		{
			dictionary = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
		}

		public override bool isDone ()
		{
			// Any result that is not a JSON object, such as an array, leaves dictionary null,
			// which marks the response as an error.
			response = new DeSerializeResponseJSON (dictionary, dictionary == null);
			return true;
		}
	}
}
