/*
 * Resolves a sound name, loads "Sounds/<Language>/<name>" from Resources, plays it, and fires
 * finishEvent once the clip's playing time has passed. When Default is empty, OnEnter builds the
 * name from the owner's hierarchy through two nested choices. MuteType decides what is read:
 * object names with a suffix trimmed, tags, or one tag joined to another. ActionPlace decides
 * which object is read, relative to the owner. For SizeName, PurityName and ColorName the result
 * also depends on whether Language matches a name of the SpecificLanguages enum. OnEnter stores
 * the scaled clip length and zeroes the timer, OnUpdate adds frame time until the timer passes
 * that length, and without a finishEvent the action finishes in OnEnter right after playback
 * starts.
 */
using UnityEngine;
using Beldero;
using Beldero.Utils;
using FunnyFoods;


namespace HutongGames.PlayMaker.Actions
{
    public class RZ_PlayFoodName : FsmStateAction
    {
        // Fields
        public AudioGO ActionPlace;
        /// <summary>
        /// Chooses which kind of name is built; each value has its own branch in OnEnter.
        /// </summary>
        public MuteTypes MuteType;
        /// <summary>
        /// When it holds text, that text becomes the sound name as is and the hierarchy is not
        /// read.
        /// </summary>
        public FsmString Default;
        public FsmFloat volume;
        /// <summary>
        /// Passed to playback, and also used to stretch or shrink the wait in OnUpdate.
        /// </summary>
        public FsmFloat speed;
        /// <summary>
        /// Names the folder under Sounds to load from, and is compared with the SpecificLanguages
        /// names to choose between the joined and the plain name forms.
        /// </summary>
        public FsmString Language;
        public FsmEvent finishEvent;
        /// <summary>
        /// Resolved sound name; because it is a field, a MuteType and ActionPlace pair that no case
        /// handles keeps the name from the previous entry.
        /// </summary>
        string Name;
        string FullName;
        /// <summary>
        /// Seconds the clip takes at the current speed; OnUpdate compares time, the seconds since
        /// OnEnter, against it.
        /// </summary>
        float length;
        float time;



        /// <summary>
        /// Volume and speed start at 1 through FsmFloat's conversion from float, so playback runs
        /// at normal level and rate unless they are set.
        /// </summary>
        public RZ_PlayFoodName() : base()
        {
            this.volume = 1f;
            this.speed = 1f;

        }
        //--------------------------------------------------------------------
        public override void OnEnter()
        {
            // Holds the name of every SpecificLanguages value; Language.Value is later tested
            // against these names by exact string match.
            string[] SpecificLang = System.Enum.GetNames(typeof(SpecificLanguages));

            // A null or empty Default means the name comes from the hierarchy; any other value
            // goes to the else branch below.
            if (string.IsNullOrEmpty(Default.Value))
            {
                switch (MuteType)
                {
                    case MuteTypes.FoodName:
                        switch (ActionPlace)
                        {
                            // Golova removes the last 5 characters of the parent's name, so
                            // "Pear_abcde" gives "Pear". A parent name of 5 or fewer characters
                            // falls through to the grandparent, whose name loses its last 13
                            // characters when it is longer than 13 and is used whole otherwise.
                            case AudioGO.Golova:
                                if (Owner.transform.parent.name.Length > 5)
                                {
                                    Name = Owner.transform.parent.name.Substring(0, Owner.transform.parent.name.Length - 5);
                                }
                                else if (Owner.transform.parent.parent.name.Length > 13)
                                {
                                    Name = Owner.transform.parent.parent.name.Substring(0, Owner.transform.parent.parent.name.Length - 13);
                                }
                                else
                                {
                                    Name = Owner.transform.parent.parent.name;
                                }
                                break;
                            // Pers removes the last 5 characters of the owner's own name. The
                            // fallback removes the last 13 from the parent's name, so that name
                            // needs at least 13 characters or Substring throws
                            // ArgumentOutOfRangeException.
                            case AudioGO.Pers:
                                if (Owner.name.Length > 5)
                                {
                                    Name = Owner.name.Substring(0, Owner.name.Length - 5);
                                }
                                else
                                {
                                    Name = Owner.transform.parent.name.Substring(0, Owner.transform.parent.name.Length - 13);
                                }

                                break;
                            // PersControl reads the first child, so the owner needs at least one
                            // child. The fallback removes the last 13 characters of the owner's
                            // own name, under the same length rule.
                            case AudioGO.PersControl:
                                if (Owner.transform.GetChild(0).name.Length > 5)
                                {
                                    Name = Owner.transform.GetChild(0).name.Substring(0, Owner.transform.GetChild(0).name.Length - 5);
                                }
                                else
                                {
                                    Name = Owner.name.Substring(0, Owner.name.Length - 13);
                                }
                                break;
                        }
                        break;

                    // Reads a tag at a depth set by ActionPlace: Golova four levels up, Head
                    // three, HeadControl two, Pers one, and PersControl the owner itself.
                    case MuteTypes.PersName:                  
                        switch (ActionPlace)
                        {
                            case AudioGO.Golova:
                                Name = Owner.transform.parent.parent.parent.parent.tag;
                                break;
                            case AudioGO.Pers:                        
                                Name = Owner.transform.parent.tag;
                                break;
                            case AudioGO.PersControl:
                                Name = Owner.tag;
                                break;

                            case AudioGO.Head:
                                Name = Owner.transform.parent.parent.parent.tag;
                                break;                      
                            case AudioGO.HeadControl:
                                Name = Owner.transform.parent.parent.tag;
                                break;
                        }

                        /////***** Фикс для Мажорки и Лукаса
                        if (Name == "Untagged")
                        {
                            // "Untagged" is Unity's default tag, so the chosen object carries no
                            // tag. Golova then retries two levels up and Head one level up,
                            // PersControl reads the owner again, and Pers and HeadControl keep
                            // "Untagged".
                            switch (ActionPlace)
                            {                         
                                case AudioGO.Golova:
                                    Name = Owner.transform.parent.parent.tag;
                                    // Logs the retried Golova tag with the suffix " in".
                                    Debug.Log(Name+" in");
                                    break;
                                case AudioGO.PersControl:
                                    Name = Owner.tag;
                                    break;
                                case AudioGO.Head:
                                    Name = Owner.transform.parent.tag;
                                    break;
                            }
                        }
                        break;

                    case MuteTypes.PersHeadName:
                        // Pers and HeadControl have no head tag and take the fallback below.
                        Name = "Untagged";
                        // The head tag is read from the parent for Golova, from the first child
                        // for PersControl and from the owner for Head.
                        switch (ActionPlace)
                        {
                            case AudioGO.Golova:
                                Name = Owner.transform.parent.tag;
                                break;
                            case AudioGO.PersControl:
                                Name = Owner.transform.GetChild(0).tag;
                                break;
                            case AudioGO.Head:
                                Name = Owner.tag;
                                break;
                        }

                        /////***** Фикс для Мажорки и Лукаса
                        if (Name == "Untagged")
                        {
                            // The fallback reads the same objects as the first PersName pass
                            // above, so an untagged head object yields the PersName tag instead.
                            switch (ActionPlace)
                            {
                                case AudioGO.Golova:
                                    Name = Owner.transform.parent.parent.parent.parent.tag;
                                    break;
                                case AudioGO.Pers:                                
                                    Name = Owner.transform.parent.tag;
                                    break;
                                case AudioGO.PersControl:
                                    Name = Owner.tag;
                                    break;

                                case AudioGO.Head:
                                    Name = Owner.transform.parent.parent.parent.tag;
                                    break;
                                case AudioGO.HeadControl:
                                    Name = Owner.transform.parent.parent.tag;
                                    break;
                            }

                        }


                        break;

                    // Each path keeps the part of a tag before its first '_', so "Ab_cd" gives
                    // "Ab"; a tag without '_' makes IndexOf return -1 and Substring throw. In a
                    // SpecificLanguages language a second tag goes in front, otherwise the literal
                    // "HE" does: with owner tag "X", Golova gives "XAb" or "HEAb".
                    case MuteTypes.SizeName:                   
                        switch (ActionPlace)
                        {
                            case AudioGO.Golova:
                                if (SpecificLang.Contains(Language.Value))
                                {
                                    Name = Owner.tag + Owner.transform.parent.parent.tag.Substring(0, Owner.transform.parent.parent.tag.IndexOf('_'));
                                }
                                else
                                {
                                    Name = "HE" + Owner.transform.parent.parent.tag.Substring(0, Owner.transform.parent.parent.tag.IndexOf('_'));
                                }
                                break;
                            case AudioGO.Pers: 
                                if (SpecificLang.Contains(Language.Value))
                                {
                                    Name = Owner.transform.GetChild(0).tag + Owner.transform.parent.tag.Substring(0, Owner.transform.parent.tag.IndexOf('_'));
                                }
                                else
                                {
                                    Name = "HE" + Owner.transform.parent.tag.Substring(0, Owner.transform.parent.tag.IndexOf('_'));
                                }
                                break;
                            case AudioGO.PersControl:
                                if (SpecificLang.Contains(Language.Value))
                                {
                                    // Here the specific-language form is the grandchild's whole
                                    // tag, with no trimming and nothing joined to it.
                                    Name = Owner.transform.GetChild(0).GetChild(0).tag;
                                }
                                else
                                {
                                    Name = "HE" + Owner.tag.Substring(0, Owner.tag.IndexOf('_'));
                                }                              
                                break;
                            default:
                                break;

                        }
                        break;

                    // Same layout as SizeName but with whole tags: a specific language joins two
                    // tags, and any other language uses the base tag alone.
                    case MuteTypes.PurityName:
                        
                        switch (ActionPlace)
                        {
                            case AudioGO.Golova:
                                if (SpecificLang.Contains(Language.Value))
                                {
                                    Name = Owner.tag + Owner.transform.parent.parent.tag;
                                }
                                else
                                {
                                    Name = Owner.transform.parent.parent.tag;
                                }
                                break;
                            case AudioGO.Pers:
                                if (SpecificLang.Contains(Language.Value))
                                {
                                    Name = Owner.transform.GetChild(0).tag + Owner.transform.parent.tag;
                                }
                                else
                                {
                                    Name = Owner.transform.parent.tag;
                                }
                                break;
                            case AudioGO.PersControl:
                                if (SpecificLang.Contains(Language.Value))
                                {
                                    Name = Owner.transform.GetChild(0).GetChild(0).tag;
                                }
                                else
                                {
                                    Name = Owner.tag;
                                }
                                break;
                            default:
                                break;
                        }
                        break;

                    // Works like PurityName, except that Pers without a specific language uses the
                    // first child's tag, and PersControl puts the grandchild's tag before the
                    // owner's.
                    case MuteTypes.ColorName:                      
                        switch (ActionPlace)
                        {
                            case AudioGO.Golova:
                                if (SpecificLang.Contains(Language.Value))
                                {
                                    Name = Owner.tag + Owner.transform.parent.parent.tag;
                                }
                                else
                                {
                                    Name = Owner.transform.parent.parent.tag;
                                }  
                                break;
                            case AudioGO.Pers:
                                if (SpecificLang.Contains(Language.Value))
                                {
                                    Name = Owner.transform.GetChild(0).tag + Owner.transform.parent.tag;
                                }
                                else
                                {
                                    Name = Owner.transform.GetChild(0).tag;
                                }                        
                                break;
                            case AudioGO.PersControl:
                                if (SpecificLang.Contains(Language.Value))
                                {
                                    Name = Owner.transform.GetChild(0).GetChild(0).tag + Owner.tag;
                                }
                                else
                                {
                                    Name = Owner.transform.GetChild(0).GetChild(0).tag;
                                }                               
                                break;
                            default:
                                break;
                        }
                        break;

                }
            }
            else
            {
                Name = Default.Value;
            }

            // Language "en" with Name "Pear" gives FullName "en/Pear", which is loaded below from
            // "Sounds/en/Pear".
            FullName = Language.Value + "/" + Name;
            // The as cast yields null both when no resource exists at that path and when the
            // resource is not an AudioClip.
            AudioClip clip = Resources.Load("Sounds/" + FullName) as AudioClip;
            // A missing clip sends the finish event and finishes at once.
            if (clip == null)
            {
                if (finishEvent != null)
                {
                    Fsm.Event(finishEvent);
                }
                Finish();
            }
            else
            {
                // Dividing by the absolute speed, floored at 0.01, turns clip time into real time:
                // a 2 s clip waits 4 s at speed 0.5, 1 s at -2, and 200 s at 0 instead of dividing
                // by zero.
                length = clip.length / Mathf.Max(Mathf.Abs(speed.Value), 0.01f);
                // Zeroed on each entry so that a re-entered state times its new clip from the
                // start.
                time = 0;

                Audio.PlaySound(clip, volume.Value, speed.Value);
            }

            // With no event to send there is nothing to wait for, so the action ends here and
            // OnUpdate's timer goes unused.
            if (finishEvent == null)
            {
                Finish();
            }

        }

		/// <summary>
		/// Time.deltaTime is scaled by Time.timeScale, so a paused or slowed game also delays the
		/// finish event.
		/// </summary>
		public override void OnUpdate()
		{
            time += Time.deltaTime;

            // length is the clip's length at the speed it plays.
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
