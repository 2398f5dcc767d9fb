// Stand-in for the Unity engine: WWW. There is no network here, so each request ends on the next frame with an error.
namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IWaitable
	{
		public string url { get; private set; }
		public bool isDone { get; private set; }
		public string error { get; private set; }
		public Texture2D texture { get { return null; } }

		public WWW(string url)
		{
			this.url = url;
			EngineHost.Later(() => { error = "no network: " + url; isDone = true; });
		}

		public override bool keepWaiting { get { return !isDone; } }
		bool IWaitable.IsDone { get { return isDone; } }
	}

	public abstract class CustomYieldInstruction
	{
		public abstract bool keepWaiting { get; }
	}
}
