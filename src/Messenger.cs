/*
 * A global event hub. Listeners are combined into one delegate per event name in eventTable, and
 * Broadcast invokes that delegate with typed arguments. Removing the last listener drops the name
 * from the table.
 */
using System;
using System.Collections.Generic;

public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);

/// <summary>Events by name with typed listeners. A broadcast no one listens to does nothing.</summary>
public static class Messenger
{
	/// <summary>
	/// It is public, and FVTSwitchAppController checks for a key here before removing its listener.
	/// </summary>
	public static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

	private static void OnListenerAdding(string eventType, Delegate listener)
	{
		// This puts a null slot under the name so that the combine in AddListener has an entry to
		// read.
		if (!eventTable.ContainsKey(eventType))
		{
			eventTable.Add(eventType, null);
		}
	}

	private static void OnListenerRemoved(string eventType)
	{
		if (eventTable.ContainsKey(eventType) && eventTable[eventType] == null)
		{
			eventTable.Remove(eventType);
		}
	}

	public static void AddListener(string eventType, Callback handler)
	{
		OnListenerAdding(eventType, handler);
		// Combining with null yields the handler alone. If the name already holds a different
		// delegate type, the cast throws InvalidCastException.
		eventTable[eventType] = (Callback)eventTable[eventType] + handler;
	}

	public static void AddListener<T>(string eventType, Callback<T> handler)
	{
		OnListenerAdding(eventType, handler);
		eventTable[eventType] = (Callback<T>)eventTable[eventType] + handler;
	}

	public static void AddListener<T, U>(string eventType, Callback<T, U> handler)
	{
		OnListenerAdding(eventType, handler);
		eventTable[eventType] = (Callback<T, U>)eventTable[eventType] + handler;
	}

	public static void RemoveListener(string eventType, Callback handler)
	{
		if (eventTable.ContainsKey(eventType))
		{
			// Delegate removal takes out the last matching handler. When nothing is left the value
			// becomes null, and OnListenerRemoved deletes the key.
			eventTable[eventType] = (Callback)eventTable[eventType] - handler;
			OnListenerRemoved(eventType);
		}
	}

	public static void RemoveListener<T>(string eventType, Callback<T> handler)
	{
		if (eventTable.ContainsKey(eventType))
		{
			eventTable[eventType] = (Callback<T>)eventTable[eventType] - handler;
			OnListenerRemoved(eventType);
		}
	}

	public static void RemoveListener<T, U>(string eventType, Callback<T, U> handler)
	{
		if (eventTable.ContainsKey(eventType))
		{
			eventTable[eventType] = (Callback<T, U>)eventTable[eventType] - handler;
			OnListenerRemoved(eventType);
		}
	}

	private static D Listeners<D>(string eventType) where D : class
	{
		Delegate d;
		if (!eventTable.TryGetValue(eventType, out d) || d == null)
		{
			return null;
		}
		// A stored delegate of another type gives null here, so a broadcast with mismatched
		// argument types does nothing.
		return d as D;
	}

	public static void Broadcast(string eventType)
	{
		Callback callback = Listeners<Callback>(eventType);
		if (callback != null)
		{
			// Handlers run in the order they were added; an exception in one stops the rest.
			callback();
		}
	}

	public static void Broadcast<T>(string eventType, T arg1)
	{
		Callback<T> callback = Listeners<Callback<T>>(eventType);
		if (callback != null)
		{
			callback(arg1);
		}
	}

	public static void Broadcast<T, U>(string eventType, T arg1, U arg2)
	{
		Callback<T, U> callback = Listeners<Callback<T, U>>(eventType);
		if (callback != null)
		{
			callback(arg1, arg2);
		}
	}
}
