/*
 * Static calls to show a status bar and to set its style and animation.
 */
using UnityEngine;

public static class StatusBarManager {


	public static void Show(bool isShow) {
	}

	public static void BarStyle(int style) {
	}

	public static void BarAnim(int anim) {
	}
}
