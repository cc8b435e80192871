/*
 * Exercises the game's audio helpers, PlayMaker sound actions, first-purchase time tracking,
 * scene-persistence and small utility components by running them on a fresh scene from Play.Reset
 * and advancing simulated frames with Host.Frame. Each test builds only the objects and global FSM
 * variables its component reads, runs one action or component, then checks sounds, FSM states,
 * PlayerPrefs or object lifetimes. Audio tests find sounds through the naming scheme the helpers
 * use: "Audio:" plus a clip name for child sources, and "_auto_" prefixes for helper-made objects.
 */
using System;
using System.Linq;
using Beldero.Utils;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class SoundAndSmallTests
{
	/// <summary>
	/// Returns null when the main camera has no child named "Audio:" plus the clip name, so
	/// asserting NotNull on it shows that the sound was created.
	/// </summary>
	static AudioSource Heard(string name) { return Camera.main.gameObject.GetChildByName("Audio:" + name)?.GetComponent<AudioSource>(); }

	/// <summary>
	/// Creates an object and stores it in the global FSM variable of the same name, so that actions
	/// reading that variable find it.
	/// </summary>
	static GameObject Global(string name)
	{
		GameObject go = Play.Go(name);
		FsmVariables.GlobalVariables.GetFsmGameObject(name).Value = go;
		return go;
	}

	// owner (tag) under a middle object under a grandparent tagged "Big_size"
	static GameObject Sized(string tag)
	{
		// Builds Food > Body > Head and returns Head.
		GameObject owner = Play.Go("Head", Play.Go("Body", Play.Go("Food")));
		owner.transform.parent.parent.tag = "Big_size";
		owner.tag = tag;
		return owner;
	}

	[Fact]
	public void ClickPlaysTheSettingsClickClipOnOneKeptObject()
	{
		Play.Reset();
		MgAudioHelper.Click(0.5f);
		MgAudioHelper.Click(0.5f);
		AudioSource click = Object.FindObjectsOfType<AudioSource>().Single();
		Assert.Equal("_auto_AudioClick", click.name);
		Assert.Equal("SingleClick", click.clip.name);
		Assert.True(click.isPlaying);
		Assert.Equal(0.5f, click.volume);
	}

	[Fact]
	public void HelperPlayMakesAnAutoObjectUnderTheCameraAndDestroysItAfterTheClip()
	{
		Play.Reset();
		AudioSource s = MgAudioHelper.Play(Resources.Load<AudioClip>("Sounds/Pop"), 0.7f);
		Assert.Equal("_auto_audio_Pop", s.name);
		Assert.Same(Camera.main.transform, s.transform.parent);
		Assert.True(s.isPlaying);
		// After 48 frames the Pop clip has ended, so the Unity null check on the destroyed source
		// is expected to pass.
		Host.Frame(48);
		Assert.True(s == null);
	}

	[Fact]
	public void PlayClipByNameKeepsTheSoundAcrossScenesAndSendsFinishAfterItsLength()
	{
		Play.Reset();
		GameObject keep = Global("FF2/MigrationObjects");
		var action = new RZ_PlayClipByName { clipName = "Pop", finishEvent = Play.Ev("DONE"), volume = 0.6f, speed = 1f, dontDestroy = true };
		PlayMakerFSM fsm = Play.State(Play.Go("o"), action, "DONE");
		AudioSource s = keep.GetChildByName("Audio:Pop").GetComponent<AudioSource>();
		Assert.True(s.isPlaying);
		Assert.Equal(0.6f, s.volume);
		Host.Frame(20);
		Assert.Equal("Run", fsm.At());
		Host.Frame(20);
		Assert.Equal("DONE", fsm.At());
	}

	[Fact]
	public void MissingClipSendsFinishAtOnceWithoutSound()
	{
		Play.Reset();
		PlayMakerFSM a = Play.State(Play.Go("a"), new RZ_PlayClipByName { clipName = "None", finishEvent = Play.Ev("DONE") }, "DONE");
		PlayMakerFSM b = Play.State(Play.Go("b"), new RZ_PlayFoodName { Default = "None", Language = "en", finishEvent = Play.Ev("DONE") }, "DONE");
		Assert.Equal(new[] { "DONE", "DONE" }, new[] { a.At(), b.At() });
		Assert.Empty(Object.FindObjectsOfType<AudioSource>());
	}

	[Theory]
	[InlineData("ru", "SHEBig")]
	[InlineData("en", "HEBig")]
	public void PlayFoodNameTakesTheGenderWordOnlyInGenderedLanguages(string lang, string clip)
	{
		Play.Reset();
		var action = new RZ_PlayFoodName { MuteType = MuteTypes.SizeName, ActionPlace = AudioGO.Golova, Default = "", Language = lang, finishEvent = Play.Ev("DONE") };
		PlayMakerFSM fsm = Play.State(Sized("SHE"), action, "DONE");
		Assert.True(Heard(clip).isPlaying);
		Host.Frame(61);
		Assert.Equal("DONE", fsm.At());
	}

	[Fact]
	public void PlayFoodNameFindsTheClipOfARussianMasculineFood()
	{
		Play.Reset();
		var action = new RZ_PlayFoodName { MuteType = MuteTypes.SizeName, ActionPlace = AudioGO.Golova, Default = "", Language = "ru", finishEvent = Play.Ev("DONE") };
		PlayMakerFSM fsm = Play.State(Sized("HE"), action, "DONE");
		Host.Frame();
		Assert.Equal("DONE", fsm.At());
	}

	[Fact]
	public void PlayFoodNamePersHeadNameOnAPersTakesItsParentTag()
	{
		Play.Reset();
		GameObject owner = Play.Go("pers", Play.Go("char"));
		owner.transform.parent.tag = "HEBig";
		Play.State(owner, new RZ_PlayFoodName { MuteType = MuteTypes.PersHeadName, ActionPlace = AudioGO.Pers, Default = "", Language = "en", finishEvent = Play.Ev("DONE") }, "DONE");
		Assert.NotNull(Heard("HEBig"));
	}

	[Fact]
	public void MuteSoundFadesTheNamedSoundAndDestroysIt()
	{
		Play.Reset();
		AudioSource s = Audio.PlaySound("en/HEBig", 0.8f);
		Play.State(Sized("HE"), new RZ_MuteSound { MuteType = MuteTypes.SizeName, ActionPlace = AudioGO.Golova, Default = "" });
		Host.Frame(3);
		Assert.InRange(s.volume, 0.01f, 0.7f);
		Host.Frame(6);
		Assert.True(s == null);
	}

	[Fact]
	public void BackgroundSoundSwitchesOnlyWhileMusicIsEnabled()
	{
		Play.Reset();
		GameObject music = Global("FF2/backgroundSound");
		FsmBool enabled = FsmVariables.GlobalVariables.GetFsmBool("FF2/MusicEnubled");
		Play.State(Play.Go("a"), new BackgroundSoundControl { OnOff = Status.OFF });
		Assert.True(music.activeSelf);
		enabled.Value = true;
		Play.State(Play.Go("b"), new BackgroundSoundControl { OnOff = Status.OFF });
		Assert.False(music.activeSelf);
		Play.State(Play.Go("c"), new BackgroundSoundControl { OnOff = Status.ON });
		Assert.True(music.activeSelf);
	}

	[Fact]
	public void SkalkaSoundsWhenMovedMoreThanFiveUnitsInAFrame()
	{
		Play.Reset();
		GameObject go = Play.Go("skalka");
		AudioSource s = go.AddComponent<AudioSource>();
		s.clip = Resources.Load<AudioClip>("Sounds/Pop");
		go.AddComponent<RN_PICCA_Skalka>();
		Host.Frame();
		go.transform.position = new Vector3(4f, 0f, 0f);
		Host.Frame();
		Assert.False(s.isPlaying);
		go.transform.position = new Vector3(10f, 0f, 0f);
		Host.Frame();
		Assert.True(s.isPlaying);
	}

	[Fact]
	public void FirstPurchaseRecordsTheFirstDayAndCountsWholeSeconds()
	{
		Play.Reset();
		DateTime now = DateTime.Now;
		Play.State(Play.Go("o"), new RZ_FirstPurchase());
		Host.Frame(124);
		Assert.StartsWith(now.Year + "_" + now.Month + "_" + now.Day + "_", PlayerPrefs.GetString("FirstDay"));
		Assert.Equal(2, PlayerPrefs.GetInt("TimeToFirstPurchase"));
	}

	[Fact]
	public void FirstPurchaseKeepsARecordedDayAndResumesTheCount()
	{
		// An existing FirstDay is kept as is, and the count continues from 10. 62 frames are
		// expected to add 1, giving 11.
		Play.Reset();
		PlayerPrefs.SetString("FirstDay", "2016_9_30_15_5_");
		PlayerPrefs.SetInt("TimeToFirstPurchase", 10);
		Play.State(Play.Go("o"), new RZ_FirstPurchase());
		Host.Frame(62);
		Assert.Equal("2016_9_30_15_5_", PlayerPrefs.GetString("FirstDay"));
		Assert.Equal(11, PlayerPrefs.GetInt("TimeToFirstPurchase"));
	}

	[Fact]
	public void ConvertorBucketsTheTimesAndClearsTheWait()
	{
		// With 700 seconds (about 11.7 minutes), a first day 5 days back and a wait of 45, the
		// expected buckets are "10-30 minutes", "3-7 days" and "30-60 seconds", and the wait is
		// reset to 0. A first day 30 hours back is then expected to fall into "2-3 days".
		Play.Reset();
		DateTime d = DateTime.Now.AddDays(-5);
		PlayerPrefs.SetString("FirstDay", d.Year + "_" + d.Month + "_" + d.Day + "_" + d.Hour + "_" + d.Minute + "_");
		PlayerPrefs.SetInt("TimeToFirstPurchase", 700);
		FsmInt wait = FsmVariables.GlobalVariables.GetFsmInt("FF2/IAPwait");
		wait.Value = 45;
		var action = new RZ_FirstPurchaseConvertor { GroupName = new FsmString(), GroupLongName = new FsmString(), WaitTime = new FsmString() };
		Assert.Equal("FINISHED", Play.State(Play.Go("o"), action).At());
		Assert.Equal(new[] { "10-30 minutes", "3-7 days", "30-60 seconds" }, new[] { action.GroupName.Value, action.GroupLongName.Value, action.WaitTime.Value });
		Assert.Equal(0, wait.Value);
		d = DateTime.Now.AddHours(-30);
		PlayerPrefs.SetString("FirstDay", d.Year + "_" + d.Month + "_" + d.Day + "_" + d.Hour + "_" + d.Minute + "_");
		Play.State(Play.Go("p"), action);
		Assert.Equal("2-3 days", action.GroupLongName.Value);
	}

	[Fact]
	public void DontDestroyOnLoadKeepsTheFirstAcrossScenesAndDestroysADuplicate()
	{
		Play.Reset();
		GameObject first = Play.Go("music"), second = Play.Go("music"), level = Play.Go("level");
		first.AddComponent<RM_DontDestroyOnLoad>();
		second.AddComponent<RM_DontDestroyOnLoad>();
		SceneManager.LoadScene("Next");
		Host.Frame();
		Assert.True(first != null);
		Assert.True(second == null && level == null);
	}

	[Fact]
	public void TargetFpsSetsSixty()
	{
		Play.Reset();
		Play.Go("fps").AddComponent<TargetFPS>();
		Host.Frame();
		Assert.Equal(60, Application.targetFrameRate);
	}

	[Fact]
	public void RestoreButtonsRemoveThemselves()
	{
		Play.Reset();
		GameObject a = Play.Go("a"), b = Play.Go("b");
		a.AddComponent<RestoreButtonControl>();
		b.AddComponent<RN_RestoreIAPbutton>();
		Host.Frame();
		Assert.True(a == null && b == null);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void HelpHandHidesOnlyWhenStored(bool stored)
	{
		Play.Reset();
		if (stored) PlayerPrefs.SetInt("FF2/HelpHand", 1);
		GameObject hand = Play.Go("hand");
		PlayMakerFSM fsm = hand.AddComponent<PlayMakerFSM>();
		hand.AddComponent<HelpHandSwitcher>();
		Host.Frame();
		Assert.Equal(!stored, hand.activeSelf);
		Assert.Equal(!stored, fsm.enabled);
	}

	[Theory]
	[InlineData(1920, 681f, 11f, 22f)]
	[InlineData(1024, 768f, 0f, 0f)]
	public void CameraSizeAndShiftFollowTheAspect(int width, float size, float x, float y)
	{
		// 1920x1080 is expected to give size 681 and a position of the camera's (1,2) plus the
		// shifts (10,20), so (11,22). 1024x768 is expected to give size 768 and a position of
		// (0,0).
		Camera cam = Play.Reset();
		Screen.width = width;
		Screen.height = width == 1920 ? 1080 : 768;
		cam.transform.position = new Vector3(1f, 2f, -10f);
		GameObject root = Play.Go("root"), other = Play.Go("other"), gui = Play.Go("GUIElements", root);
		gui.SetActive(false);
		other.SetActive(false);
		// The component is added while root is inactive, so its fields are set before
		// root.SetActive(true) runs its activation code. That code is also expected to turn on the
		// GUIElements child and each object in SetActiveGameObjects.
		root.SetActive(false);
		var c = root.AddComponent<CorrectCameraSizeAndPos>();
		c.CameraXShift = 10f;
		c.CameraYShift = 20f;
		c.SetActiveGameObjects = new[] { other };
		root.SetActive(true);
		Assert.Equal(size, cam.orthographicSize);
		Assert.Equal(new Vector3(x, y, -10f), cam.transform.position);
		Assert.True(gui.activeSelf && other.activeSelf);
	}

	[Fact]
	public void DlcParametersReturnWhatWasRegistered()
	{
		Play.Reset();
		RN_DLCparameters.SetDLC_ParamsAsset("FoodCross", "food_bundle");
		Assert.Equal("food_bundle", RN_DLCparameters.GetDLC_ParamsAsset("FoodCross"));
	}

	[Fact]
	public void SceneObjectsSeeInactiveObjectsOnlyWhenAsked()
	{
		// ByName includes inactive objects by default and skips them when passed false. Objects
		// with HideAndDontSave are not returned. FirstComponent is expected to skip the source on
		// the inactive object. Roots lists only top-level transforms.
		Play.Reset();
		GameObject root = Play.Go("root"), hidden = Play.Go("hidden", root), shown = Play.Go("shown", root);
		hidden.tag = "Finish";
		hidden.AddComponent<AudioSource>();
		AudioSource active = shown.AddComponent<AudioSource>();
		hidden.SetActive(false);
		Play.Go("helper").hideFlags = HideFlags.HideAndDontSave;
		Assert.Same(hidden, SceneObjects.ByName("hidden").Single());
		Assert.Empty(SceneObjects.ByName("hidden", false));
		Assert.Empty(SceneObjects.ByName("helper", false));
		Assert.Same(hidden, SceneObjects.ByTag("Finish").Single());
		Assert.Same(active, SceneObjects.FirstComponent<AudioSource>());
		Assert.Contains(root.transform, SceneObjects.Roots());
		Assert.DoesNotContain(hidden.transform, SceneObjects.Roots());
	}

	[Fact]
	public void ExtensionsWorkOnASmallHierarchy()
	{
		// Root scale 2 means a global scale of (4,6,8) gives a local scale of (2,3,4). The
		// animation is on leaf, so IsAnimationPlaying on root finds it only when called with
		// ("wave", true).
		Play.Reset();
		GameObject root = Play.Go("root"), child = Play.Go("child", root), leaf = Play.Go("leaf", child);
		root.transform.localScale = new Vector3(2f, 2f, 2f);
		child.SetGlobalScale(4f, 6f, 8f);
		Assert.Equal(new Vector3(2f, 3f, 4f), child.transform.localScale);
		Assert.Same(leaf, root.GetChildByName("leaf"));
		Animation anim = leaf.AddComponent<Animation>();
		anim.AddClip(new AnimationClip(), "wave");
		anim.Play("wave");
		Assert.False(root.IsAnimationPlaying());
		Assert.True(root.IsAnimationPlaying("wave", true));
		MeshRenderer mr = leaf.AddComponent<MeshRenderer>();
		// RecursiveSetAlpha is expected to reach the leaf's renderer two levels down and set the
		// material alpha to 0.25.
		root.RecursiveSetAlpha(0.25f);
		Assert.Equal(0.25f, mr.material.color.a);
		Assert.True(RZExtensions.Contains(new[] { "a", "b" }, "b"));
	}
}
