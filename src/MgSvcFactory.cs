using System;

/// <summary>Holds the class registered for a service interface and its one instance.</summary>
public static class MgSvcFactory<TService> where TService : class
{
	private static Type _implType;
	private static TService _instance;

	public static void RegisterClass<TImpl>() where TImpl : TService, new()
	{
		if (_implType != typeof(TImpl))
		{
			_implType = typeof(TImpl);
			_instance = null;
		}
	}

	public static TService instance
	{
		get
		{
			if (_instance == null && _implType != null)
			{
				_instance = (TService)Activator.CreateInstance(_implType);
			}
			return _instance;
		}
	}
}
