/*
 * A base component that listens on Messenger for PipeSystem progress events while enabled and
 * routes each one by name. An exact match with this object's name calls DoDirectlyProgressEvent,
 * and an "out_" prefix calls DoOutProgressEvent. The "gl_fsm_" and "fsm_" prefixes become
 * PlayMaker events with a configurable prefix, sent to fsm and to each subscriber FSM.
 * isDirectlyListner narrows routing to events that name this object and turns off the "fsm_"
 * route.
 */
using UnityEngine;
using FullInspector;
using HutongGames.PlayMaker;

using System;
using System.Collections.Generic;

public class PipeSystemFlowListener : BaseBehavior {
	[Serializable]
	public enum FlowDirection{
		None,
		Backward,
		Forward
	}
	[Serializable]
	public class FSMGameObjectBridge{
		[Margin(12)]
		public GameObject fsmOwner;
		public string fsmName = "FSM";
	}
	
	[InspectorOrder(10)]
	[Comment(FullInspector.CommentType.None, " Монопольный режим для событий 'directly','out_','gl_fsm_'")]
	[Margin(12)]
	public bool isDirectlyListner = false;
	[InspectorOrder(20)]
	[Comment(FullInspector.CommentType.Info, " PlayMakerFSM для которой посылается сообщение. Задается если FSM на другом объекте")]
	public PlayMakerFSM fsm;
	[Comment(FullInspector.CommentType.Info, " Дополнительный список Объектов с именами FSM для рассылки события")]
	[InspectorOrder(21)]
	[InspectorDivider]
	public List<FSMGameObjectBridge> fsmSubscribers;
	
	[InspectorOrder(22)]
	[Comment(FullInspector.CommentType.None, " Префикс для имен глобальных событий в системе PlayMaker")]
	[Margin(16)]
	public string prefixGlobalFsmEvent = "GL_PSF_";
	[InspectorOrder(22.1f)]
	[Comment(FullInspector.CommentType.None, " Префикс для имен событий в системе PlayMaker")]
	[Margin(16)]
	public string prefixFsmEvent = "PSF_";
	
	/// <summary>
	/// Called when the event name equals this object's name
	/// </summary>
	protected virtual void DoDirectlyProgressEvent(){}
	/// <summary>
	/// Called for 'out_' events
	/// </summary>
	protected virtual void DoOutProgressEvent(PipeSystem.ProgressEvent evt){}
	
	
	/// <summary>
	/// The checks run in order and the first match returns. PipeSystem broadcasts only named
	/// events, so evt.name is set when it calls this.
	/// </summary>
	private void OnProgressEvent(PipeSystem.ProgressEvent evt)
	{
		// dirrect event
		if (evt.name == name) {
			if (Debug.isDebugBuild) Debug.Log("PipeSystemFlowListner:OnProgressEvent: direct object");
			DoDirectlyProgressEvent();
			return;
		} 
		
		// out system event
		if (evt.name.StartsWith("out_")) {
			if (Debug.isDebugBuild) Debug.Log("PipeSystemFlowListner:OnProgressEvent:  other system event");
			// Strips "out_", so "out_Door" yields "Door", which in direct mode must equal this
			// object's name.
			string fsmName = evt.name.Substring(4);
			if (isDirectlyListner) {
				if (name == fsmName) {
					DoOutProgressEvent(evt);
					return;
				}
			}else{
				DoOutProgressEvent(evt);
				return;
			}
		} 
		if (fsm != null && evt.name.StartsWith("gl_fsm_")) {
			if (Debug.isDebugBuild) Debug.Log("PipeSystemFlowListner:OnProgressEvent:fsm: global event");
			// Example: with the default prefix, "gl_fsm_open" becomes "GL_PSF_open", and it is
			// first registered as a global event if PlayMaker does not know it yet.
			string evtName = evt.name.Substring(7);
			if (isDirectlyListner) {
				if (evtName != name) {
					return;
				}
			}
			evtName = prefixGlobalFsmEvent + evtName;
			if (!FsmEvent.IsEventGlobal(evtName)) {
				FsmEvent.GlobalsComponent.AddEvent(evtName);
			}
			fsm.Fsm.Event(evtName);
			SendEventToSubscribers(evtName);
			return;
		}
		if ((!isDirectlyListner) && (fsm != null) && evt.name.StartsWith("fsm_")) {
			if (Debug.isDebugBuild) Debug.Log("PipeSystemFlowListner:OnProgressEvent:fsm: event");
			// Example: "fsm_close" becomes "PSF_close", and the FSM is enabled first so it can
			// receive it.
			string evtName = prefixFsmEvent + evt.name.Substring(4);
			if (!fsm.enabled) {
				fsm.enabled = true;
			}
			fsm.Fsm.Event(evtName);
			SendEventToSubscribers(evtName);
			return;
		}
	}
	
	/// <summary>
	/// This sends through fsm, so callers invoke it only after checking fsm. Subscribers without an
	/// owner or an FSM name are skipped.
	/// </summary>
	protected void SendEventToSubscribers(string fsmEvent)
	{
		if (fsmSubscribers != null) {
			foreach (FSMGameObjectBridge subscriber in fsmSubscribers) {
				if (subscriber.fsmOwner && !string.IsNullOrEmpty(subscriber.fsmName)) {
					fsm.Fsm.SendEventToFsmOnGameObject(subscriber.fsmOwner, subscriber.fsmName, fsmEvent);
				}
			}
		}
	}
	
	protected override void Awake(){
		base.Awake ();
		// Falls back to a PlayMakerFSM on the same object when none is assigned.
		if(fsm == null){
			fsm = GetComponent<PlayMakerFSM>();
		}
	}
	
	protected virtual void OnEnable()
	{
		Messenger.AddListener<PipeSystem.ProgressEvent>(PipeSystem.progressEventType, OnProgressEvent);
	}

	protected virtual void OnDisable()
	{
		// Removal is skipped when the Messenger table has no entry for the key.
		if (Messenger.eventTable.ContainsKey(PipeSystem.progressEventType))
			Messenger.RemoveListener<PipeSystem.ProgressEvent>(PipeSystem.progressEventType, OnProgressEvent);
	}
	
	protected virtual void OnDestroy()
	{
		if (Messenger.eventTable.ContainsKey(PipeSystem.progressEventType))
			Messenger.RemoveListener<PipeSystem.ProgressEvent>(PipeSystem.progressEventType, OnProgressEvent);
	}
}
