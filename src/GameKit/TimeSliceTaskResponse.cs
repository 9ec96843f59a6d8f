namespace GameKit
{
	/// <summary>
	/// Only subclasses set isError; everyone else can only read it.
	/// </summary>
	public abstract class TimeSliceTaskResponse
	{
		public bool isError { get; protected set; }
	}
}
