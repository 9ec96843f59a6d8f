/*
 * Abstract response that carries the dictionary produced by a deserialize request.
 */
using System.Collections.Generic;

namespace GameKit
{
	public abstract class DeSerializeResponse : TimeSliceTaskResponse
	{
		public Dictionary<string, object> dictionary { get; protected set; }

		protected DeSerializeResponse ()
		{
		}
	}
}
