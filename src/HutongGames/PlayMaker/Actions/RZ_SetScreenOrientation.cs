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
                bool boolRest = false;
                Screen.autorotateToPortraitUpsideDown = boolRest;
                Screen.autorotateToPortrait = boolRest;
                Screen.autorotateToLandscapeRight = boolRest;
                Screen.autorotateToLandscapeLeft = boolRest;
            }
            else
            {
                if (autorotateToLandscape || autorotateToPortrait)
                {
                    if (autorotateToLandscape)
                    {
                        bool boolReset = true;
                        Screen.autorotateToLandscapeRight = boolReset;
                        Screen.autorotateToLandscapeLeft = boolReset;
                    }
                    if (autorotateToPortrait)
                    {
                        bool boolReset = true;
                        Screen.autorotateToPortraitUpsideDown = boolReset;
                        Screen.autorotateToPortrait = boolReset;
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
