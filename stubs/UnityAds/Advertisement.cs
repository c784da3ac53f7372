/*
 * Stand-in for the Unity Ads SDK: no ad service here. Initialize marks it ready; Show prints
 * that a video played and reports Finished when ready, Failed when not.
 */
using System;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Finished, Skipped, Failed }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		public static bool isSupported { get { return true; } }
		public static bool isInitialized { get; private set; }

		public static void Initialize(string gameId, bool testMode) {
			isInitialized = true;
		}

		public static bool IsReady() {
			return isInitialized;
		}

		public static void Show(string zoneId, ShowOptions options) {
			bool ready = IsReady();
			if (ready) {
				Console.WriteLine("[ads] video played");
			}
			if (options != null && options.resultCallback != null) {
				options.resultCallback(ready ? ShowResult.Finished : ShowResult.Failed);
			}
		}
	}
}
