using System;

namespace GameKit
{
	/// <summary>
	/// completeAction receives the response after the task finishes; see TimeSliceTaskService.
	/// </summary>
	public abstract class TimeSliceTaskRequest
	{
		public Action<TimeSliceTaskResponse> completeAction { get; protected set; }
		public TimeSliceTaskResponse response { get; protected set; }

		public abstract void doRequest ();
		public abstract bool isDone ();
	}
}
