/*
 * Returns screen DPI, falling back to 160 when Unity reports zero.
 */
using UnityEngine;

public class ScreenHelper {

	public static float GetDpi(){
		return Screen.dpi == 0 ? 160 : Screen.dpi;
	}
}
