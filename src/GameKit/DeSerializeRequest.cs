/*
 * Abstract base for time-slice requests that turn text into a dictionary.
 */
namespace GameKit
{
	public abstract class DeSerializeRequest : TimeSliceTaskRequest
	{
		protected DeSerializeRequest ()
		{
		}
	}
}
