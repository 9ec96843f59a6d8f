/*
 * Abstract base for time-slice requests that turn a dictionary into text.
 */
using System.Collections.Generic;

namespace GameKit
{
	public abstract class SerializeRequest : TimeSliceTaskRequest
	{
		public Dictionary<string, object> dictionary { get; protected set; }

		protected SerializeRequest ()
		{
		}
	}
}
