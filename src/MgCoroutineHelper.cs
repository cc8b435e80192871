/*
 * A coroutine for StartCoroutine: it waits time seconds of scaled time, then invokes the callback.
 */
using System;
using System.Collections;
using UnityEngine;

public static class MgCoroutineHelper
{
	public static IEnumerator WaitThenCallback(float time, Action callback)
	{
		yield return new WaitForSeconds(time);
		callback();
	}
}
