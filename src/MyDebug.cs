/*
 * Logs text through Debug.Log, prefixed with the context object's runtime type name.
 */
using UnityEngine;

public class MyDebug {

	public static void LogV(Object context, string text) {
		Debug.Log(context.GetType().Name + ": " + text);
	}
}
