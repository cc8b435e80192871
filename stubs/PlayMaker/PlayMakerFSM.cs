// Stand-in for PlayMaker (HutongGames.PlayMaker): the PlayMakerFSM component, PlayMakerGlobals and FsmTemplate.
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
	Fsm fsm;
	FsmTemplate fsmTemplate;
	bool started;

	public Fsm Fsm
	{
		get { if (fsm == null) Fsm = new Fsm(); return fsm; }
		set { fsm = value; fsm.Owner = this; }
	}
	public string FsmName { get { return Fsm.Name; } set { Fsm.Name = value; } }
	public FsmVariables FsmVariables { get { return Fsm.Variables; } }
	public FsmTemplate FsmTemplate { get { return fsmTemplate; } }

	// The component runs its own copy of the template's FSM.
	public void SetFsmTemplate(FsmTemplate template)
	{
		fsmTemplate = template;
		Fsm = template.fsm.Copy();
		if (started) Fsm.Start();
	}

	public void SendEvent(string eventName) { Fsm.Event(eventName); }
	public static void BroadcastEvent(string fsmEventName) { BroadcastEvent(FsmEvent.GetFsmEvent(fsmEventName)); }
	public static void BroadcastEvent(FsmEvent fsmEvent)
	{
		foreach (PlayMakerFSM f in FindObjectsOfType<PlayMakerFSM>()) f.Fsm.Event(fsmEvent);
	}

	// An Instantiate copy shares the original's Fsm until here, so it takes its own.
	void Awake() { if (fsm != null && fsm.Owner != this) Fsm = fsm.Copy(); }
	void Start() { started = true; Fsm.Start(); }
	void Update() { Fsm.Update(); }
	void LateUpdate() { Fsm.LateUpdate(); }
}

// The game's global variables: loaded from the asset Resources/PlayMakerGlobals when first asked for.
public class PlayMakerGlobals : ScriptableObject
{
	static PlayMakerGlobals instance;
	public static PlayMakerGlobals Instance
	{
		get
		{
			if (instance == null) instance = Resources.Load<PlayMakerGlobals>("PlayMakerGlobals") ?? CreateInstance<PlayMakerGlobals>();
			return instance;
		}
	}

	/// <summary>One declared variable: its name, its Fsm type without the prefix (Bool, Int, String, GameObject...)
	/// and, where not the type's default, its starting value.</summary>
	[System.Serializable]
	public class Declared { public string name; public string type; public object value; }
	[SerializeField] List<Declared> variables = new List<Declared>();

	void Awake()
	{
		foreach (Declared d in variables)
		{
			NamedVariable v = (NamedVariable)System.Activator.CreateInstance(typeof(FsmBool).Assembly.GetType("HutongGames.PlayMaker.Fsm" + d.type, true), d.name);
			System.Reflection.PropertyInfo p = v.GetType().GetProperty("Value");
			if (d.value != null) p.SetValue(v, System.Convert.ChangeType(d.value, p.PropertyType, System.Globalization.CultureInfo.InvariantCulture));
			Variables.Add(v);
		}
	}

	public FsmVariables Variables { get; } = new FsmVariables();
	public List<string> Events { get; } = new List<string>();
	public void AddEvent(string eventName) { if (!Events.Contains(eventName)) Events.Add(eventName); }
}

namespace HutongGames.PlayMaker
{
	public class FsmTemplate : ScriptableObject
	{
		public Fsm fsm = new Fsm();
	}
}
