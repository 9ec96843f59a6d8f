/*
 * doRequest serializes the dictionary to JSON with MiniJSON, and the first isDone check finishes
 * by wrapping the string in a SerializeResponseJSON.
 */
using System;
using System.Collections.Generic;

namespace GameKit
{
	public class SerializeRequestJSON : SerializeRequest
	{
		private string json;

		public SerializeRequestJSON(Dictionary<string, object> dictionary, Action<TimeSliceTaskResponse> completeAction){
			this.dictionary = dictionary;
			this.completeAction = completeAction;
		}

		public override void doRequest ()
		{
			json = MiniJSON.Json.Serialize(dictionary);
		}

		public override bool isDone ()
		{
			// Always created with isError false.
			response = new SerializeResponseJSON (json, false);
			return true;
		}
	}
}
