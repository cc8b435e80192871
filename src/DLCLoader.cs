using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Downloads a package of URIs on its own object: each item is handed to DoAfterLoadingItem, which
/// sets _isRetryLoad to have it tried again (up to retryCount times, retryDelay apart) or
/// _isBreakPackRequest to stop the package; then DoAfterLoadingPackage, and the object goes.
/// </summary>
public class DLCLoader : MonoBehaviour
{
	protected bool _isBreakPackRequest;
	protected bool _isRetryLoad;

	protected static T RunLoader<T>(Dictionary<string, string> keyToUri, float startDelay, int retryCount, float retryDelay) where T : DLCLoader
	{
		GameObject go = new GameObject(typeof(T).Name);
		DontDestroyOnLoad(go);
		T loader = go.AddComponent<T>();
		loader.StartCoroutine(loader.LoadPackage(keyToUri, startDelay, retryCount, retryDelay));
		return loader;
	}

	private IEnumerator LoadPackage(Dictionary<string, string> keyToUri, float startDelay, int retryCount, float retryDelay)
	{
		yield return new WaitForSeconds(startDelay);
		foreach (KeyValuePair<string, string> item in keyToUri)
		{
			for (int attempt = 0; ; attempt++)
			{
				_isRetryLoad = false;
				WWW www = new WWW(item.Value);
				yield return www;
				DoAfterLoadingItem(item.Key, www);
				if (!_isRetryLoad || _isBreakPackRequest || attempt + 1 >= retryCount)
				{
					break;
				}
				yield return new WaitForSeconds(retryDelay);
			}
			if (_isBreakPackRequest)
			{
				break;
			}
		}
		DoAfterLoadingPackage();
		Destroy(gameObject);
	}

	protected virtual void DoAfterLoadingItem(string key, WWW www)
	{
	}

	protected virtual void DoAfterLoadingPackage()
	{
	}
}
