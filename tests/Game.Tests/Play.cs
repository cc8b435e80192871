using HutongGames.PlayMaker;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The shared helper: a fresh host with a main camera, and one action run by a PlayMakerFSM state.</summary>
static class Play
{
	/// <summary>Empty scene, fresh prefs and time; an orthographic main camera (size 5) at z -10, 1920x1080.</summary>
	public static Camera Reset()
	{
		Host.Reset();
		// No test reaches the hosts the code names: their requests go to a closed local port unless a test serves them.
		WWW.redirectTo = "http://127.0.0.1:9";
		GameObject cam = new GameObject("Main Camera", typeof(Camera));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0f, 0f, -10f);
		return cam.GetComponent<Camera>();
	}

	public static GameObject Go(string name, GameObject parent = null, float x = 0f, float y = 0f)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}

	/// <summary>A state "Run" holding the action on the owner, with a transition per event (FINISHED too) to a state of
	/// that name; entered on the first frame.</summary>
	public static PlayMakerFSM State(GameObject owner, FsmStateAction action, params string[] events)
	{
		PlayMakerFSM fsm = owner.AddComponent<PlayMakerFSM>();
		FsmState run = fsm.Fsm.AddState("Run", action);
		foreach (string e in new[] { "FINISHED" }.Concat(events))
		{
			run.AddTransition(e, e);
			fsm.Fsm.AddState(e);
		}
		Host.Frame();
		return fsm;
	}

	public static string At(this PlayMakerFSM fsm) { return fsm.Fsm.ActiveStateName; }

	public static FsmOwnerDefault Of(GameObject go)
	{
		return new FsmOwnerDefault { OwnerOption = OwnerDefaultOption.SpecifyGameObject, GameObject = go };
	}

	public static FsmOwnerDefault Owner()
	{
		return new FsmOwnerDefault { OwnerOption = OwnerDefaultOption.UseOwner };
	}

	public static FsmEvent Ev(string name) { return FsmEvent.GetFsmEvent(name); }

	/// <summary>The pointer at a world point (through the main camera), pressed or not, for the next frame.</summary>
	public static void Pointer(float x, float y, bool pressed)
	{
		Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0f));
		Input.SetMouseButton(0, pressed);
	}

	/// <summary>An FSM in "Idle" that moves to the state named after each of these events when it gets one.</summary>
	public static PlayMakerFSM Listen(GameObject go, params string[] events)
	{
		PlayMakerFSM fsm = go.AddComponent<PlayMakerFSM>();
		fsm.Fsm.AddState("Idle");
		foreach (string e in events)
		{
			fsm.Fsm.AddState(e);
			fsm.Fsm.AddGlobalTransition(e, e);
		}
		return fsm;
	}

	/// <summary>Runs the body with this culture as the current one, then puts the old one back.</summary>
	public static void InCulture(string name, System.Action body)
	{
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo(name);
		try { body(); }
		finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
	}

	static System.Collections.Generic.IEnumerable<string> Concat(this string[] a, string[] b) { return System.Linq.Enumerable.Concat(a, b); }
}
