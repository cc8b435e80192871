/*
 * Tests for the pipe flow system and its two listener components, run on a stubbed host with one
 * world unit per screen pixel. Each test builds straight pipes from keypoint children and links
 * them through flowEnd1. It then builds a PipeSystem from a start pipe and event strings of the
 * form "progress name", advances frames, and checks progress, events and FSM states. Events reach
 * listeners through Messenger broadcasts, so each test clears the Messenger table first.
 */
using System.Collections.Generic;
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

public class PipeTests
{
	/// <summary>One world unit a screen pixel; no Messenger listener left from another test.</summary>
	static void Reset()
	{
		Play.Reset().orthographicSize = 540f;
		Messenger.eventTable.Clear();
	}

	/// <summary>A straight pipe from its "_" children; a child without "_" is no keypoint.</summary>
	static Pipe MakePipe(string name, float x0, float y0, float x1, float y1, bool balloon = false)
	{
		GameObject go = Play.Go(name);
		go.AddComponent<PipeCreator>().isBallon = balloon;
		Play.Go("_0", go, x0, y0);
		// Placed far from the line so a wrong keypoint would show: the first test expects
		// TotalLength 200 from two 100-unit pipes.
		Play.Go("shadow", go, 500f, 500f);
		Play.Go("_1", go, x1, y1);
		return go.AddComponent<Pipe>();
	}

	static PipeSystem MakeSystem(Pipe start, params string[] events)
	{
		GameObject go = new GameObject("pipes");
		// Unity runs a component's Awake and OnEnable only when its object becomes active, so
		// every field below is set before the system starts.
		go.SetActive(false);
		PipeSystem ps = go.AddComponent<PipeSystem>();
		ps.StartingPipe = start;
		ps.WaterTexPath = "Pipes/Water";
		ps.WaterMaterial = new Material((Shader)null);
		ps.ProgressEventsInfo = events;
		go.SetActive(true);
		return ps;
	}

	/// <summary>
	/// Builds a linear chain starting at "Idle". Each event leads to the state of the same name,
	/// which accepts only the next event in the list.
	/// </summary>
	static PlayMakerFSM Fsm(GameObject go, params string[] chain)
	{
		PlayMakerFSM fsm = go.AddComponent<PlayMakerFSM>();
		fsm.Fsm.AddState("Idle");
		for (int i = 0; i < chain.Length; i++)
		{
			// States[i] is the state added last (Idle when i is 0), so the transition must be
			// added before the next state is added.
			fsm.Fsm.States[i].AddTransition(chain[i], chain[i]);
			fsm.Fsm.AddState(chain[i]);
		}
		return fsm;
	}

	static void Send(string name, bool isOn = false)
	{
		Messenger.Broadcast(PipeSystem.progressEventType, new PipeSystem.ProgressEvent { name = name, isOn = isOn });
	}

	static void Drag(float from, float to)
	{
		// Moves the pressed pointer 10 units a frame, inclusive of both ends; Drag(110, 170) takes
		// 7 frames.
		for (float x = from; x <= to; x += 10f)
		{
			Play.Pointer(x, 0f, true);
			Host.Frame();
		}
	}

	[Fact]
	public void ChainFillsAtFlowSpeedAndFiresEventsToTheListenersFsm()
	{
		Reset();
		Pipe a = MakePipe("a", 0f, 0f, 100f, 0f), b = MakePipe("b", 100f, 0f, 100f, 100f);
		a.flowEnd1.pipe = b;
		GameObject lo = Play.Go("listener");
		// The expected states show the mapping the test relies on: the name "fsm_a" arrives as FSM
		// event "PSF_a", and "gl_fsm_b" arrives as "GL_PSF_b".
		PlayMakerFSM fsm = Fsm(lo, "PSF_a", "GL_PSF_b");
		lo.AddComponent<PipeSystemFlowListener>();
		PipeSystem ps = MakeSystem(a, "50 fsm_a", "150 gl_fsm_b");
		// Progress is expected to grow 100/60 units a frame, so after 40 frames it is about 66.7
		// and has passed the 50 mark.
		Host.Frame(40);
		Assert.Equal(200f, ps.TotalLength, 3);
		Assert.Equal("PSF_a", fsm.At());
		Host.Frame(60);
		Assert.Equal("GL_PSF_b", fsm.At());
		Assert.Equal(100f * 100f / 60f, ps.PipeProgress, 2);
		Vector3 front = ps.PointAtProgress(ps.PipeProgress);
		Assert.Equal(100f, front.x, 3);
		// After 100 frames progress is 166.67, which is 66.67 past the end of pipe a, so the front
		// lies on vertical pipe b at y 66.67.
		Assert.Equal(100f * 100f / 60f - 100f, front.y, 2);
		Assert.Equal(ps.PipeProgress, b.WaterMaterial.GetFloat("_Progress"));
		Assert.NotNull(b.WaterMaterial.GetTexture("_WaterTex"));
	}

	[Fact]
	public void EventsParseMarksSkipBadEntriesAndGoToFsmsWithoutMessengerListener()
	{
		Reset();
		PlayMakerFSM fsm = Fsm(Play.Go("f"), "plain");
		// "bad" and "x y" have no number, "-5 neg" is negative and "45 <>" is expected to be
		// dropped too. The rest come back sorted by progress.
		PipeSystem ps = MakeSystem(MakePipe("a", 0f, 0f, 100f, 0f), "30 <on", "bad", "x y", "-5 neg", "20 plain", "40 >", "45 <>");
		Host.Frame(30);
		Assert.Equal(new[] { "(20 plain)", "(30 <on)", "(40 >)" }, ps.ProgressEvents.Select(e => e.ToString()));
		Assert.Equal("plain", fsm.At());
		// An opening edge with no closing one after it starts no manual segment.
		Assert.Equal(50f, ps.PipeProgress, 3);
		// Under a culture that writes "12,5", "12.5" must still parse as 12.5.
		Play.InCulture("de-DE", () => Assert.Equal(12.5f, MakeSystem(MakePipe("b", 0f, 0f, 100f, 0f), "12.5 half").ProgressEvents.Single().progress));
	}

	[Fact]
	public void BalloonSegmentAdvancesOnlyWhileDraggedAndRetreatsWhenLetGo()
	{
		Reset();
		Pipe a = MakePipe("a", 0f, 0f, 100f, 0f), b = MakePipe("b", 100f, 0f, 200f, 0f, true), c = MakePipe("c", 200f, 0f, 300f, 0f);
		a.flowEnd1.pipe = b;
		b.flowEnd1.pipe = c;
		List<string> got = new List<string>();
		Messenger.AddListener<PipeSystem.ProgressEvent>(PipeSystem.progressEventType, e => got.Add(e.name));
		PipeSystem ps = MakeSystem(a, "150 half", "250 end");
		Host.Frame(120);
		// Without the drag, 120 frames would give 200; the flow stalls 10 units into balloon pipe
		// b.
		Assert.Equal(110f, ps.PipeProgress);
		Drag(110f, 170f);
		Assert.Equal(new[] { "half" }, got);
		// Dragging to 170 moves progress past the 150 mark, so "half" fires once.
		Assert.InRange(ps.PipeProgress, 160f, 180f);
		Play.Pointer(170f, 0f, false);
		Host.Frame(150);
		Assert.Equal(110f, ps.PipeProgress);
		// On release the water falls back to 110, and crossing 150 backwards is expected to fire
		// "half" again.
		Assert.Equal(new[] { "half", "half" }, got);
		Drag(110f, 200f);
		Host.Frame(60);
		// A second drag through the whole balloon fires "half" once more; the next 60 frames of
		// free flow reach 250 and fire "end".
		Assert.Equal(new[] { "half", "half", "half", "end" }, got);
	}

	[Fact]
	public void FlowListenerRoutesFsmAndGlobalEventsToItsFsmAndSubscribers()
	{
		Reset();
		GameObject lo = Play.Go("x");
		PlayMakerFSM fsm = Fsm(lo, "PSF_go", "GL_PSF_x");
		PlayMakerFSM sub = Fsm(Play.Go("sub"), "GL_PSF_x");
		PipeSystemFlowListener l = lo.AddComponent<PipeSystemFlowListener>();
		l.fsmSubscribers = new List<PipeSystemFlowListener.FSMGameObjectBridge> { new PipeSystemFlowListener.FSMGameObjectBridge { fsmOwner = sub.gameObject } };
		Host.Frame();
		fsm.enabled = false;
		// The listener is expected to re-enable its disabled FSM before sending "PSF_go".
		Send("fsm_go");
		Assert.True(fsm.enabled);
		Assert.Equal("PSF_go", fsm.At());
		l.isDirectlyListner = true;
		// No chain has a "GL_PSF_y" transition, so the state must stay.
		Send("gl_fsm_y");
		Assert.Equal("PSF_go", fsm.At());
		Send("gl_fsm_x");
		Assert.Equal("GL_PSF_x", fsm.At());
		Assert.Equal("GL_PSF_x", sub.At());
		Assert.True(FsmEvent.IsEventGlobal("GL_PSF_x"));
	}

	[Fact]
	public void AnimListenerPlaysClipAndSoundThenDisablesItselfOrEnablesItsFsm()
	{
		Reset();
		AnimationClip clip = new AnimationClip { name = "fill", wrapMode = WrapMode.Loop };
		Animation anim = Play.Go("tank").AddComponent<Animation>();
		anim.AddClip(clip, "fill");
		PipeSystemAnimListener l = Play.Go("x").AddComponent<PipeSystemAnimListener>();
		// The clip is never added to this listener's own object; it plays on the "tank" Animation
		// that holds it.
		l.foneAnim[PipeSystemFlowListener.FlowDirection.Forward] = new AnimClipItemData { animClip = clip, audioClip = AudioClip.Create("gurgle", 8000, 1, 8000, false), speed = 2f };
		GameObject fo = Play.Go("z");
		PlayMakerFSM fsm = Fsm(fo);
		fsm.enabled = false;
		fo.AddComponent<PipeSystemAnimListener>().fsmAutoEnable = true;
		Host.Frame();
		// The "out_y" event does not start the tank clip, but the FSM on "z", which has
		// fsmAutoEnable, is enabled.
		Send("out_y", true);
		Assert.False(anim.isPlaying);
		Assert.True(fsm.enabled);
		Send("out_x", true);
		Assert.True(anim.IsPlaying("fill"));
		Assert.Equal(2f, anim["fill"].speed);
		// The expected sound source is an object named "_auto_audio_" plus the audio clip's name.
		AudioSource sound = GameObject.Find("_auto_audio_gurgle").GetComponent<AudioSource>();
		Assert.True(sound.isPlaying && sound.loop);
		Assert.False(l.enabled);
		PipeSystemAnimListener idle = Play.Go("w").AddComponent<PipeSystemAnimListener>();
		idle.foneAnim[PipeSystemFlowListener.FlowDirection.Forward] = new AnimClipItemData { animClip = new AnimationClip { name = "none" } };
		Host.Frame();
		Send("out_w", true);
		// The listener disables itself after the event even though no Animation holds its clip.
		Assert.False(idle.enabled);
	}
}
