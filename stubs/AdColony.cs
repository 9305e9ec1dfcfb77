// Stand-in for the AdColony video-ad SDK. No video is available unless a test's own call sets
// videoAvailable; a video shown reports OnVideoFinished(true) after ShowVideoAd has returned.
using System;
using UnityEngine;

public static class AdColony
{
	public static Action<bool> OnVideoFinished;
	public static bool videoAvailable;

	public static void Configure(string appVersion, string appId, params string[] zoneIds) { }

	public static bool IsVideoAvailable(string zoneId) { return videoAvailable; }

	public static void ShowVideoAd(string zoneId)
	{
		PlayerLoop.Later(delegate { if (OnVideoFinished != null) OnVideoFinished(true); });
	}
}
