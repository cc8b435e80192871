/*
 * Extends the flow listener so that "out_" events play a background animation chosen by the
 * event's direction. When no Animation component is set, it finds one by clip name, optionally
 * plays the clip's audio, and then either wakes the FSM or turns this listener off. The
 * autoDisable, autoDestroy and fsmAutoEnable setters keep the three modes exclusive: fsmAutoEnable
 * forces the other two off, and setting either of the other two clears its partner.
 */
using UnityEngine;
using FullInspector;
using HutongGames.PlayMaker;

using System;
using System.Collections.Generic;


public class PipeSystemAnimListener : PipeSystemFlowListener {
	[InspectorOrder(1.0f)]
	public bool foneAnimFuzzyLogic = true;
	[Margin(16)]
	[InspectorDivider]
	[Comment(CommentType.Info, "Фоновая анимация, запускаемая в зависимости от состояния потока")]
	[InspectorOrder(2.0f)]
	public Dictionary<FlowDirection, AnimClipItemData> foneAnim = new Dictionary<FlowDirection, AnimClipItemData>();
	
	private bool _autoDestroy = false;
	private bool _fsmAutoEnable = false;
	private bool _autoDisable = true;
	
	[InspectorOrder(5)]
	[Margin(12)]
	public bool autoDisable {
		get {
			return _autoDisable;
		}
		set {
			// While fsmAutoEnable is set, any change here forces both flags back to false.
			if (_autoDisable != value) {
				if (_fsmAutoEnable) {
					_autoDestroy = false;
					_autoDisable = false;
					return;
				}
				_autoDisable = value;
				if (_autoDisable) {
					_autoDestroy = false;
				}
			}
		}
	}
	
	[InspectorOrder(5.1f)]
	public bool autoDestroy {
		get {
			return _autoDestroy;
		}
		set {
			if (_fsmAutoEnable) {
				_autoDestroy = false;
				_autoDisable = false;
				return;
			}
			if (_autoDestroy != value) {
				_autoDestroy = value;
				if (_autoDestroy) {
					_autoDisable = false;
				}
			}
		}
	}

	[InspectorOrder(5.2f)]
	[Margin(8)]
	public bool fsmAutoEnable {
		get {
			return _fsmAutoEnable;
		}
		set {
			if (_fsmAutoEnable != value) {
				_fsmAutoEnable = value;
				if (_fsmAutoEnable) {
					_autoDestroy = false;
					_autoDisable = false;
				}
			}
		}
	}
	
	void Start () {
		// If no FSM was assigned or found in Awake, this switches to direct mode, so only "out_"
		// events naming this object are handled.
		if (fsm == null) {
			isDirectlyListner = true;
		}
	}
	
	protected override void DoOutProgressEvent(PipeSystem.ProgressEvent evt){
		FlowDirection direction = FlowDirection.None;
		// isOn maps to Forward and isOff to Backward. With foneAnimFuzzyLogic, a direction missing
		// from foneAnim falls back to the None entry.
		if (evt.isOn) {
			direction = FlowDirection.Forward;
		} else if(evt.isOff) {
			direction = FlowDirection.Backward;
		}
		AnimClipItemData clipData = null;
		if(foneAnim.ContainsKey(direction)){
			clipData = foneAnim[direction];
		} else if (foneAnimFuzzyLogic && foneAnim.ContainsKey(FlowDirection.None)){
			clipData = foneAnim[FlowDirection.None];
		}
		if(clipData != null){
			if(clipData.animSource == null){
				// Takes the first Animation whose states include a clip named like animClip and
				// stores it in animSource, so the search runs only until a match is found.
				Animation[] anims = (FindObjectsOfType(typeof(Animation))) as Animation[];
				if (anims != null) {
					foreach (Animation anim in anims) {
						foreach (AnimationState state in anim) {
							if(clipData.animSource != null) break;
							if(clipData.animClip != null && clipData.animClip.name == state.clip.name){
								clipData.animSource = anim.gameObject;
							}
						}
						if(clipData.animSource != null) break;
					}
				}
			}
			if(clipData.animSource != null){
				clipData.animSource.GetComponent<Animation>()[clipData.animClip.name].speed = clipData.speed;
				clipData.animSource.GetComponent<Animation>().Play(clipData.animClip.name);
				if(clipData.audioClip != null){
					// The loop flags passed to the audio helper follow the clip's wrap mode.
					MgAudioHelper.Play(clipData.audioClip, clipData.volume, clipData.animClip.wrapMode == WrapMode.Loop, clipData.speed, clipData.animClip.wrapMode == WrapMode.Loop, null, 1e6f);	
				}
			}
		}
		
		// After handling, the listener either enables the FSM's object and component, or disables
		// or destroys itself so it reacts only once.
		if (fsmAutoEnable && (fsm != null)) {
			if (!fsm.gameObject.activeSelf) {
				fsm.gameObject.SetActive(true);
			}
			if (!fsm.enabled) {
				fsm.enabled = true;
			}
			
		} else if (_autoDisable) {
			this.enabled = false;
		} else if (_autoDestroy) {
			UnityEngine.Object.Destroy(this);
		}
	}
}
