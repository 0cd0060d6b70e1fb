// Stand-in for the Unity Ads service (UnityEngine.Advertisements). It is not that service and shows no
// ad: whether a video is ready and how it ends are set by the host.
using System;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		internal static bool ready = true;
		internal static ShowResult result = ShowResult.Finished;
		public static bool IsReady(string zoneId){ return ready; }
		public static void Show(string zoneId, ShowOptions options){
			options.resultCallback(result);
		}
	}
}
