// Stand-in for PlayMaker (HutongGames.PlayMaker): the FSM runtime (Fsm, FsmState, FsmTransition, FsmEvent, DelayedEvent).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public class FsmEvent
	{
		static readonly Dictionary<string, FsmEvent> _events = new Dictionary<string, FsmEvent>();
		public static FsmEvent Finished { get; } = GetFsmEvent("FINISHED");
		public static PlayMakerGlobals GlobalsComponent { get { return PlayMakerGlobals.Instance; } }

		public FsmEvent(string name) { Name = name; }
		public string Name { get; set; }

		public static bool IsEventGlobal(string eventName) { return GlobalsComponent.Events.Contains(eventName); }
		public static FsmEvent GetFsmEvent(string eventName)
		{
			if (!_events.TryGetValue(eventName, out FsmEvent e)) _events[eventName] = e = new FsmEvent(eventName);
			return e;
		}
	}

	public class FsmTransition
	{
		public FsmEvent FsmEvent { get; set; }
		public string ToState { get; set; }
		public string EventName { get { return FsmEvent == null ? "" : FsmEvent.Name; } }
	}

	public class FsmState
	{
		public FsmState(string name) { Name = name; }
		public string Name { get; set; }
		public Fsm Fsm { get; set; }
		public FsmStateAction[] Actions { get; set; } = new FsmStateAction[0];
		public FsmTransition[] Transitions { get; set; } = new FsmTransition[0];
		public bool Finished { get; set; }

		public FsmState AddTransition(string eventName, string toState)
		{
			Transitions = Transitions.Append(new FsmTransition { FsmEvent = FsmEvent.GetFsmEvent(eventName), ToState = toState }).ToArray();
			return this;
		}
	}

	public class DelayedEvent
	{
		readonly Fsm _fsm;
		readonly FsmEventTarget _target;
		bool _sent;

		internal DelayedEvent(Fsm fsm, FsmEventTarget target, FsmEvent fsmEvent, float delay)
		{
			_fsm = fsm; _target = target; FsmEvent = fsmEvent; Delay = delay;
		}
		public FsmEvent FsmEvent { get; }
		public float Delay { get; }
		public float Timer { get; private set; }
		public bool WasSent() { return _sent; }
		public static bool WasSent(DelayedEvent delayedEvent) { return delayedEvent == null || delayedEvent._sent; }

		internal void Update()
		{
			Timer += Time.deltaTime;
			if (Timer < Delay) return;
			_sent = true;
			_fsm.Event(_target, FsmEvent);
		}
	}

	public class Fsm
	{
		readonly List<DelayedEvent> _delayed = new List<DelayedEvent>();
		int _entries, _running;
		FsmState _switchTo;

		public MonoBehaviour Owner { get; set; }
		public GameObject GameObject { get { return Owner == null ? null : Owner.gameObject; } }
		public string Name { get; set; } = "FSM";
		public FsmState[] States { get; set; } = new FsmState[0];
		public string StartState { get; set; }
		public FsmTransition[] GlobalTransitions { get; set; } = new FsmTransition[0];
		public FsmVariables Variables { get; set; } = new FsmVariables();
		public FsmState ActiveState { get; private set; }
		public string ActiveStateName { get { return ActiveState == null ? "" : ActiveState.Name; } }
		public bool Started { get; private set; }

		// Host: adds a state holding these actions; the first state added is the start state unless StartState names another.
		public FsmState AddState(string name, params FsmStateAction[] actions)
		{
			FsmState state = new FsmState(name) { Actions = actions };
			States = States.Append(state).ToArray();
			return state;
		}
		public void AddGlobalTransition(string eventName, string toState)
		{
			GlobalTransitions = GlobalTransitions.Append(new FsmTransition { FsmEvent = FsmEvent.GetFsmEvent(eventName), ToState = toState }).ToArray();
		}
		public FsmState GetState(string stateName) { return States.FirstOrDefault(s => s.Name == stateName); }

		public void Start()
		{
			if (Started) return;
			Started = true;
			FsmState start = GetState(StartState) ?? States.FirstOrDefault();
			if (start != null) EnterState(start);
		}

		public void Update()
		{
			if (!Started) return;
			foreach (DelayedEvent d in _delayed.ToList()) d.Update();
			_delayed.RemoveAll(d => d.WasSent());
			RunActions(a => a.OnUpdate());
		}

		/// <summary>
		/// OnLateUpdate reaches every enabled, unfinished action of the active state here, while
		/// PlayMaker calls it only after an action has set Fsm.HandleLateUpdate in OnPreprocess.
		/// </summary>
		public void LateUpdate() { if (Started) RunActions(a => a.OnLateUpdate()); }

		void RunActions(Action<FsmStateAction> call)
		{
			FsmState state = ActiveState;
			if (state == null) return;
			int entry = _entries;
			foreach (FsmStateAction a in state.Actions)
			{
				if (!a.Enabled || a.Finished) continue;
				Run(() => call(a));
				if (entry != _entries) return;
			}
			CheckFinished(state, entry);
		}

		void CheckFinished(FsmState state, int entry)
		{
			if (entry != _entries || state.Finished || state.Actions.Any(a => a.Enabled && !a.Finished)) return;
			state.Finished = true;
			Event(FsmEvent.Finished);
		}

		void EnterState(FsmState state)
		{
			int entry = ++_entries;
			ActiveState = state;
			state.Fsm = this;
			state.Finished = false;
			foreach (FsmStateAction a in state.Actions) { a.Fsm = this; a.State = state; a.Finished = false; }
			foreach (FsmStateAction a in state.Actions)
			{
				if (!a.Enabled) continue;
				Run(a.OnEnter);
				if (entry != _entries) return;
			}
			CheckFinished(state, entry);
		}

		// As PlayMaker does, an event an action sends to its own FSM switches the state once that action has returned.
		void Run(Action call)
		{
			_running++;
			try { call(); }
			finally { _running--; }
			if (_running == 0 && _switchTo != null) { FsmState to = _switchTo; _switchTo = null; SwitchState(to); }
		}

		void SwitchState(FsmState to)
		{
			FsmState from = ActiveState;
			ActiveState = null;
			_entries++;
			if (from != null) foreach (FsmStateAction a in from.Actions) if (a.Enabled) a.OnExit();
			EnterState(to);
		}

		public void SetState(string stateName) { if (Started) SwitchState(GetState(stateName)); }

		// Follows the active state's transition for the event, else a global one; ignored while the owner is disabled.
		public void Event(FsmEvent fsmEvent)
		{
			if (fsmEvent == null || string.IsNullOrEmpty(fsmEvent.Name) || ActiveState == null) return;
			if (Owner != null && !Owner.isActiveAndEnabled) return;
			FsmTransition t = ActiveState.Transitions.FirstOrDefault(x => x.EventName == fsmEvent.Name)
				?? GlobalTransitions.FirstOrDefault(x => x.EventName == fsmEvent.Name);
			FsmState to = t == null ? null : GetState(t.ToState);
			if (to != null && _running > 0) _switchTo = to;
			else if (to != null) SwitchState(to);
		}
		public void Event(string fsmEventName) { if (!string.IsNullOrEmpty(fsmEventName)) Event(FsmEvent.GetFsmEvent(fsmEventName)); }

		public void Event(FsmEventTarget eventTarget, string fsmEventName) { if (!string.IsNullOrEmpty(fsmEventName)) Event(eventTarget, FsmEvent.GetFsmEvent(fsmEventName)); }
		public void Event(FsmEventTarget eventTarget, FsmEvent fsmEvent)
		{
			if (eventTarget == null) { Event(fsmEvent); return; }
			switch (eventTarget.target)
			{
				case FsmEventTarget.EventTarget.Self:
					Event(fsmEvent);
					break;
				case FsmEventTarget.EventTarget.GameObject:
					SendToFsms(GetOwnerDefaultTarget(eventTarget.gameObject), null, eventTarget.sendToChildren.Value, fsmEvent);
					break;
				case FsmEventTarget.EventTarget.GameObjectFSM:
					SendToFsms(GetOwnerDefaultTarget(eventTarget.gameObject), eventTarget.fsmName.Value, false, fsmEvent);
					break;
				case FsmEventTarget.EventTarget.FSMComponent:
					if (eventTarget.fsmComponent != null) eventTarget.fsmComponent.Fsm.Event(fsmEvent);
					break;
				case FsmEventTarget.EventTarget.BroadcastAll:
					BroadcastEvent(fsmEvent, eventTarget.excludeSelf.Value);
					break;
			}
		}

		static void SendToFsms(GameObject go, string fsmName, bool children, FsmEvent fsmEvent)
		{
			if (go == null) return;
			PlayMakerFSM[] fsms = children ? go.GetComponentsInChildren<PlayMakerFSM>() : go.GetComponents<PlayMakerFSM>();
			foreach (PlayMakerFSM f in fsms) if (fsmName == null || f.FsmName == fsmName) f.Fsm.Event(fsmEvent);
		}

		public void SendEventToFsmOnGameObject(GameObject gameObject, string fsmName, FsmEvent fsmEvent) { SendToFsms(gameObject, fsmName, false, fsmEvent); }
		public void SendEventToFsmOnGameObject(GameObject gameObject, string fsmName, string fsmEventName) { SendToFsms(gameObject, fsmName, false, FsmEvent.GetFsmEvent(fsmEventName)); }

		public void BroadcastEvent(string fsmEventName, bool excludeSelf = false) { BroadcastEvent(FsmEvent.GetFsmEvent(fsmEventName), excludeSelf); }
		public void BroadcastEvent(FsmEvent fsmEvent, bool excludeSelf = false)
		{
			foreach (PlayMakerFSM f in UnityEngine.Object.FindObjectsOfType<PlayMakerFSM>())
				if (!(excludeSelf && f.Fsm == this)) f.Fsm.Event(fsmEvent);
		}

		// Sent by this FSM's Update once Time.deltaTime has added up to the delay.
		public DelayedEvent DelayedEvent(FsmEvent fsmEvent, float delay) { return DelayedEvent(null, fsmEvent, delay); }
		public DelayedEvent DelayedEvent(FsmEventTarget eventTarget, FsmEvent fsmEvent, float delay)
		{
			DelayedEvent d = new DelayedEvent(this, eventTarget, fsmEvent, delay);
			_delayed.Add(d);
			return d;
		}

		public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
		{
			if (ownerDefault == null) return null;
			if (ownerDefault.OwnerOption == OwnerDefaultOption.UseOwner) return GameObject;
			return ownerDefault.GameObject == null ? null : ownerDefault.GameObject.Value;
		}

		// A fresh, unstarted copy (templates, Instantiate): own variables, actions and parameters; a parameter bound
		// to one of this FSM's variables is bound to the copy's variable of the same name.
		internal Fsm Copy()
		{
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			Fsm copy = new Fsm { Name = Name, StartState = StartState, GlobalTransitions = GlobalTransitions.ToArray() };
			foreach (NamedVariable v in Variables.all) copy.Variables.all.Add((NamedVariable)CopyValue(v, map));
			copy.States = States.Select(s => new FsmState(s.Name)
			{
				Actions = s.Actions.Select(a => (FsmStateAction)CopyValue(a, map)).ToArray(),
				Transitions = s.Transitions.ToArray()
			}).ToArray();
			return copy;
		}

		static readonly MethodInfo _memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (map.TryGetValue(v, out object done)) return done;
			if (v is Array array)
			{
				Array a = (Array)array.Clone();
				map[v] = a;
				if (!array.GetType().GetElementType().IsValueType)
					for (int i = 0; i < a.Length; i++) a.SetValue(CopyValue(a.GetValue(i), map), i);
				return a;
			}
			if (!(v is NamedVariable || v is FsmStateAction || v is FsmOwnerDefault || v is FsmEventTarget || v is FsmProperty)) return v;
			object copy = _memberwiseClone.Invoke(v, null);
			map[v] = copy;
			for (Type t = v.GetType(); t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.FieldType.IsValueType) f.SetValue(copy, CopyValue(f.GetValue(copy), map));
			return copy;
		}
	}
}
