/*
 * Holds the JSON text produced by SerializeRequestJSON, along with its error flag.
 */
namespace GameKit
{
	public class SerializeResponseJSON : SerializeResponse
	{
		public string json { get; private set; }

		public SerializeResponseJSON(string json, bool isError){
			this.json = json;
			this.isError = isError;
		}
	}
}
