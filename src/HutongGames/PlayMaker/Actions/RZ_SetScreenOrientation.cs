/*
 * Sets screen rotation rules on entry and finishes at once. fixOrientation turns off all four
 * autorotation flags. Otherwise each chosen autorotation pair is switched on, and orientation is
 * applied directly only when neither pair is chosen.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    public class RZ_SetScreenOrientation : FsmStateAction
    {
        public ScreenOrientation orientation;
        
        public bool fixOrientation;
        public bool autorotateToLandscape;
        public bool autorotateToPortrait;
        public override void OnEnter()
        {
            if (fixOrientation)
            {
                Screen.autorotateToPortraitUpsideDown = false;
                Screen.autorotateToPortrait = false;
                Screen.autorotateToLandscapeRight = false;
                Screen.autorotateToLandscapeLeft = false;
            }
            else
            {
                // This branch only turns flags on, so a direction enabled earlier stays enabled.
                if (autorotateToLandscape || autorotateToPortrait)
                {
                    if (autorotateToLandscape)
                    {
                        Screen.autorotateToLandscapeRight = true;
                        Screen.autorotateToLandscapeLeft = true;
                    }
                    if (autorotateToPortrait)
                    {
                        Screen.autorotateToPortraitUpsideDown = true;
                        Screen.autorotateToPortrait = true;
                    }
                }
                else
                {
                    Screen.orientation = orientation;
                }
            }
            Finish();
        }
    }
}
