/*
 * Plays a clip loaded from Resources through Beldero.Utils.Audio and can move the spawned audio
 * object under a global migration parent. It then either finishes at once or waits out the clip's
 * playback time before sending finishEvent.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using Beldero.Utils;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("FF2_Velverel")]
	public class RZ_PlayClipByName : FsmStateAction
	{
		public FsmString clipName;
		public FsmEvent finishEvent;
		public FsmFloat volume = 1f;
		public FsmFloat speed = 1f;
		public FsmBool dontDestroy;
		
		GameObject audioGO;
		
		float length;
		
		float time;
		
		public override void OnEnter()
		{
			// The clip must sit under a Resources "Sounds" folder. If it is missing, the action
			// sends finishEvent and finishes immediately.
			AudioClip clip = Resources.Load("Sounds/" + clipName.Value) as AudioClip;
			if (clip == null) { if (finishEvent != null) { Fsm.Event(finishEvent); } Finish(); return; }
			// Playback time scales with speed: a 2 s clip at speed 0.5 waits 4 s. The 0.01 floor
			// keeps a speed of 0 from dividing by zero.
			length = clip.length / Mathf.Max(Mathf.Abs(speed.Value), 0.01f);
			time = 0f;
			Beldero.Utils.Audio.PlaySound(clip, volume.Value, speed.Value);
			
			if (dontDestroy.Value)
			{
				if (audioGO = Camera.main.gameObject.GetChildByName("Audio:" + clip.name))
				{
					audioGO.transform.parent = FsmVariables.GlobalVariables.GetFsmGameObject("FF2/MigrationObjects").Value.transform;
				}
			}
			
			// With no finishEvent, the action ends here and OnUpdate does not run, so no time is
			// counted.
			if (finishEvent == null) { Finish(); }
		}
		
		public override void OnUpdate()
		{
			time += Time.deltaTime;
			
			if (time > length)
			{
				if (finishEvent != null)
				{
					Fsm.Event(finishEvent);
				}
				
				Finish();
			}
		}

	}
}
