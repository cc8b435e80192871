/*
 * Decides whether a pointer drag is a scroll or should follow the mouse. The first update after
 * entry records the pointer's world position. Once more than scrollerReactionTime has passed, the
 * current position is compared with it. A vertical move larger than minDistanceToScrollY sends
 * Scroll if it lies within minAngleTake of vertical and FollowMouse otherwise. A smaller vertical
 * move sends FollowMouse once the horizontal move reaches minDistanceToScrollX, or after 3.5 times
 * the reaction time.
 */
using HutongGames.PlayMaker;
using UnityEngine;

    namespace HutongGames.PlayMaker.Actions
    {
        public class AN_CRE_foodScrollControl : FsmStateAction
        {

            public FsmOwnerDefault owner;
            public FsmFloat scrollerReactionTime;
            public FsmInt minDistanceToScrollY;
            public FsmInt minDistanceToScrollX;
            public FsmEvent Scroll;
            public FsmEvent FollowMouse;
            public FsmFloat minAngleTake;

            private GameObject _go;
            Vector3 prevPos;
            float updateTime;
            public override void OnEnter()
            {
                _go = Fsm.GetOwnerDefaultTarget(owner);

                prevPos = Vector3.zero;
                // Resetting updateTime to zero makes the next update capture a fresh starting
                // position.
                updateTime = 0;
            }

            public override void OnUpdate()
            {
              
                if(updateTime == 0)
                    prevPos = Camera.main.ScreenToWorldPoint(InputMT.mousePosition);



                updateTime += Time.deltaTime;

                if (updateTime > scrollerReactionTime.Value)
                {
                    var currentPos = Camera.main.ScreenToWorldPoint(InputMT.mousePosition);
                    if (Mathf.Abs(prevPos.y - currentPos.y) > minDistanceToScrollY.Value)
                    {
                        

                        // Vector2.Angle gives 0 to 180, so both tests together accept moves near
                        // straight up or straight down; with minAngleTake 20, angles of 10 and 170
                        // scroll while 90 follows the mouse.
                        if (Mathf.Abs(Vector2.Angle(Vector2.up, prevPos - currentPos)) < minAngleTake.Value ||
                            Mathf.Abs(Vector2.Angle(Vector2.up, prevPos - currentPos)) > 180 - minAngleTake.Value )
                        {
                            Fsm.Event(Scroll);
                            Finish();
                        }
                        else 
                        {
                            Fsm.Event(FollowMouse); Finish();
                        }

                        
                        
                    }
                    else
                    {
                        if (Mathf.Abs(prevPos.y - currentPos.y) <= minDistanceToScrollY.Value)
                        {
                            if (Mathf.Abs(prevPos.x - currentPos.x) >= minDistanceToScrollX.Value)
                            {
                                Fsm.Event(FollowMouse);
                                Finish();
                            }
                            
                            // With a reaction time of 0.2, a drag that stays small sends
                            // FollowMouse once more than 0.7 seconds have passed.
                            if (Mathf.Abs(prevPos.x - currentPos.x) < minDistanceToScrollX.Value &&
                                updateTime > scrollerReactionTime.Value*3.5f)
                            {
                                Fsm.Event(FollowMouse);
                                Finish();
                            }
                        }
                    }







                }







            }
        }

    }
