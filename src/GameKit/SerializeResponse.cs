/*
 * Abstract base for responses produced by serialize requests.
 */
namespace GameKit
{
	public abstract class SerializeResponse : TimeSliceTaskResponse
	{
		protected SerializeResponse ()
		{
		}
	}
}
