// Part of the stand-ins for the console services (GamerServices, Storage): the IAsyncResult they
// hand back. It completes when the stand-in calls Complete, which sets its wait handle and calls
// the caller's callback.
using System;
using System.Threading;

namespace Microsoft.Xna.Framework
{
	sealed class StandInAsyncResult : IAsyncResult
	{
		readonly AsyncCallback callback;
		readonly ManualResetEvent handle = new ManualResetEvent(false);

		public StandInAsyncResult(AsyncCallback callback, object state) { this.callback = callback; AsyncState = state; }

		public object AsyncState { get; private set; }
		public WaitHandle AsyncWaitHandle { get { return handle; } }
		public bool CompletedSynchronously { get; private set; }
		public bool IsCompleted { get; private set; }
		/// <summary>
		/// What the matching End call returns.
		/// </summary>
		public object Value { get; private set; }

		public void Complete(object value, bool synchronously)
		{
			Value = value; IsCompleted = true; CompletedSynchronously = synchronously;
			handle.Set();
			if (callback != null) callback(this);
		}

		public static StandInAsyncResult Completed(object value, AsyncCallback callback, object state)
		{
			StandInAsyncResult result = new StandInAsyncResult(callback, state);
			result.Complete(value, true);
			return result;
		}
	}
}
