// Stand-in for PlayMaker (HutongGames.PlayMaker): FsmStateAction, the base of every action.
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public abstract class FsmStateAction
	{
		public Fsm Fsm { get; set; }
		public FsmState State { get; set; }
		public GameObject Owner { get { return Fsm == null ? null : Fsm.GameObject; } }
		public string Name { get; set; }
		public bool Enabled { get; set; } = true;
		public bool Finished { get; set; }

		public void Finish() { Finished = true; }

		public virtual void Reset() { }
		public virtual void OnEnter() { }
		public virtual void OnUpdate() { }
		public virtual void OnLateUpdate() { }
		public virtual void OnExit() { }
		public virtual string ErrorCheck() { return null; }

		public void LogWarning(string text) { Debug.LogWarning(Prefix() + text); }
		public void LogError(string text) { Debug.LogError(Prefix() + text); }
		string Prefix()
		{
			return (Fsm == null ? "" : Fsm.Name) + " : " + (State == null ? "" : State.Name) + " : " + (Name ?? GetType().Name) + " : ";
		}
	}
}
