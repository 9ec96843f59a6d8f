/*
 * Result of JSON parsing; DeSerializeRequestJSON sets isError to true when the parsed dictionary
 * is null.
 */
using System.Collections.Generic;

namespace GameKit
{
	public class DeSerializeResponseJSON : DeSerializeResponse
	{
		public DeSerializeResponseJSON(Dictionary<string, object> dictionary, bool isError){
			this.dictionary = dictionary;
			this.isError = isError;
		}
	}
}
