/*
 * Looks for an object under the main camera named "Audio:" followed by a sound name, and adds an
 * RM_MuteAndDestroy component to it. The name comes from Default when that is not empty. Otherwise
 * MuteType chooses what to read and ActionPlace chooses where in the owner's hierarchy to read it:
 * object names or tags at fixed parent or child depths. The lookup walks the camera's whole
 * hierarchy depth-first.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using System;
using Beldero.Utils;

namespace HutongGames.PlayMaker.Actions
{
	public class RZ_MuteSound : FsmStateAction
	{
		public AudioGO ActionPlace;
		private string SoundName;
		public MuteTypes MuteType;

		public FsmString Default;

		public override void OnEnter()
		{
			// Cleared on every entry, so a name from an earlier run is not reused when no case
			// below sets it.
			SoundName = null;
			if (string.IsNullOrEmpty(Default.Value))
			{
			switch (MuteType)
			{
				case MuteTypes.FoodName:
					switch (ActionPlace)
					{
						case AudioGO.Golova:
							// Drops the last five characters, so a nine-character parent name
							// keeps its first four. A name shorter than five characters throws
							// here, because only the SizeName branch is inside a try.
							SoundName = Owner.transform.parent.name.Substring(0, Owner.transform.parent.name.Length - 5);
							break;
						case AudioGO.Pers:
							SoundName = Owner.name.Substring(0, Owner.name.Length - 5);
							break;
						case AudioGO.PersControl:
							SoundName = Owner.transform.GetChild(0).name.Substring(0, Owner.transform.GetChild(0).name.Length - 5);
							break;
					}
					break;
				case MuteTypes.PersName:
					switch (ActionPlace)
					{
						case AudioGO.Golova:
							SoundName = Owner.transform.parent.parent.parent.parent.tag;
							break;
						case AudioGO.Pers:
							SoundName = Owner.transform.parent.tag;
							break;
						case AudioGO.PersControl:
							SoundName = Owner.tag;
							break;
						case AudioGO.Head:
							SoundName = Owner.transform.parent.parent.parent.tag;
							break;
						case AudioGO.HeadControl:
							SoundName = Owner.transform.parent.parent.tag;
							break;
					}
					break;
				// Only three places are handled here; with Pers, SoundName stays null.
				case MuteTypes.PersHeadName:
					switch (ActionPlace)
					{
						case AudioGO.Golova:
							SoundName = Owner.transform.parent.parent.tag;
							break;
						case AudioGO.PersControl:
							SoundName = Owner.tag;
							break;
						case AudioGO.Head:
							SoundName = Owner.transform.parent.tag;
							break;
					}
					break;
				case MuteTypes.SizeName:
					// If a tag is shorter than five characters or a child is missing, SoundName
					// stays null and no sound is muted.
					try
					{
						switch (ActionPlace)
						{
							case AudioGO.Golova:
								// Joins one tag with another tag minus its last five characters.
								SoundName = Owner.tag + Owner.transform.parent.parent.tag.Substring(0, Owner.transform.parent.parent.tag.Length - 5);
								break;
							case AudioGO.Pers:
								SoundName = Owner.transform.GetChild(0).tag + Owner.transform.parent.tag.Substring(0, Owner.transform.parent.tag.Length - 5);
								break;
							case AudioGO.PersControl:
								SoundName = Owner.transform.GetChild(0).GetChild(0).tag + Owner.tag.Substring(0, Owner.tag.Length - 5);
								break;
						}
					}
					catch
					{

					}
					break;
				default:
					break;
			}
			}
			else
			{
				SoundName = Default.Value;
			}

			GameObject audio;
			GameObject cameraGO = Camera.main.gameObject;

			// When SoundName is null, the search is for the name "Audio:" alone.
			audio = DoGetChildByName(cameraGO, "Audio:" + SoundName);
			if (audio)
			{
				audio.AddComponent(GetType("RM_MuteAndDestroy"));
			}
			Finish();
		}
		
		/// <summary>
		/// Resolves a type by name. It tries the name as given, then with "UnityEngine." in front,
		/// then with "HutongGames.PlayMaker." in front, and returns the first match or null.
		/// </summary>
		private static Type GetType(string name)
		{
			Type t = ReflectionUtils.GetGlobalType(name);
			if (t != null) return t;

			t = ReflectionUtils.GetGlobalType("UnityEngine." + name);
			if (t != null) return t;

			t = ReflectionUtils.GetGlobalType("HutongGames.PlayMaker." + name);

			return t;
		}
		
		/// <summary>
		/// Searches depth-first, checking each child before that child's own children, so the first
		/// match in that order is returned. An empty name matches nothing, and null comes back
		/// after the full walk.
		/// </summary>
		private static GameObject DoGetChildByName(GameObject root, string name)
		{
			if (root == null) return null;

			foreach (Transform t in root.transform)
			{
				if (!String.IsNullOrEmpty(name) && t.name == name) return t.gameObject;

				var go = DoGetChildByName(t.gameObject, name);
				if (go != null) return go;
			}

			return null;
		}
	}
}
