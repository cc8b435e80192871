using UnityEngine;

/// <summary>
/// One object per type for the whole app: instance finds the existing one or creates it, named with
/// AppConfig.prefixAutoGlobalSingleton, and keeps it across scenes.
/// </summary>
public class GlobalSingletonBehaviour<T> : MonoBehaviour where T : GlobalSingletonBehaviour<T>
{
	private static T _instance;

	public static T instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<T>();
				if (_instance == null)
				{
					GameObject go = new GameObject(AppConfig.prefixAutoGlobalSingleton + typeof(T).Name);
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<T>();
				}
			}
			return _instance;
		}
	}

	/// <summary>Starts the singleton: finds or creates the one object; with log set, logs its name.</summary>
	public static void Run(bool log)
	{
		T obj = instance;
		if (log)
		{
			Debug.Log(typeof(T).Name + " run: " + obj.name);
		}
	}

	private void Awake()
	{
		if (_instance != null && _instance != this)
		{
			Destroy(gameObject);
			return;
		}
		_instance = (T)this;
		DoAwake();
	}

	private void OnDestroy()
	{
		if (_instance == this)
		{
			DoDestroy();
			_instance = null;
		}
	}

	protected virtual void DoAwake()
	{
	}

	protected virtual void DoDestroy()
	{
	}
}
