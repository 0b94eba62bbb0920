/*
 * Wraps each call as a static method of a Java class that is looked up anew on every call. Any
 * exception it throws is logged, not passed on to the caller. ToURL alone goes through
 * Application.OpenURL instead.
 */
using UnityEngine;

/// <summary>
/// Calls into the Android side for ads, store links and the game's break points.
/// </summary>
public class NativeHandler {

	public static void HideAdmobBannerAd() {
		CallStatic("hideAdmobBannerAd");
	}

	public static void ShowAdmobBannerAd() {
		CallStatic("showAdmobBannerAd");
	}

	public static void OnGameEnter() {
		CallStatic("onGameEnter");
	}

	public static void OnGameBreak() {
		CallStatic("onGameBreak");
	}

	public static void OnGameExit() {
		CallStatic("onGameExit");
	}

	public static void OnMenuBreak() {
		CallStatic("onMenuBreak");
	}

	public static void OnMenuExit() {
		CallStatic("onMenuExit");
	}

	public static void ToMoreApps() {
		CallStatic("toMoreApps");
	}

	public static void ToURL(string url) {
		Application.OpenURL(url);
	}

	private static void CallStatic(string method) {
		try {
			AndroidJavaClass javaNativeHandler = new AndroidJavaClass("com.ixmelix.unity.NativeHandler");
			if (javaNativeHandler != null) {
				javaNativeHandler.CallStatic(method);
			}
		} catch (System.Exception e) {
			Debug.LogError(method + " error: " + e);
		}
	}
}
