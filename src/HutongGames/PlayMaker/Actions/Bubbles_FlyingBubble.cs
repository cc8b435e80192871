/*
 * Moves the owner each frame by a constant velocity (xspd, yspd) plus a sine/cosine wobble of
 * amplitude xa, ya. The state never finishes on its own, so the motion lasts until the state
 * exits.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    public class Bubbles_FlyingBubble : FsmStateAction
    {
        public FsmOwnerDefault owner;
        public FsmFloat xspd;
        public FsmFloat yspd;
        public FsmFloat xa;
        public FsmFloat ya;
        public FsmFloat xt;
        public FsmFloat yt;

        private GameObject go;
        private Vector3 pos;
        private Vector3 dPos;
        private float t;
        private Vector3 sinPos = Vector3.zero;

        public override void OnEnter()
        {
            this.go = this.Fsm.GetOwnerDefaultTarget(this.owner);
            this.pos = this.go.transform.position;
        }

        public override void OnUpdate()
        {
            this.pos = this.go.transform.position;
            float deltaTime = Time.deltaTime;
            this.t += deltaTime;
            // Removes last frame's wobble before adding the new one, so the offset never
            // accumulates and the object swings around a straight drifting path. The x wobble
            // repeats every 2π·xt seconds, the y one every 2π·yt.
            this.pos -= this.sinPos;
            this.dPos = new Vector3(this.xspd.Value * deltaTime, this.yspd.Value * deltaTime, 0f);
            this.sinPos = new Vector3(Mathf.Sin(this.t / this.xt.Value) * this.xa.Value, Mathf.Cos(this.t / this.yt.Value) * this.ya.Value, 0f);
            this.pos = this.pos + (this.dPos + this.sinPos);
            this.go.transform.position = this.pos;
        }
    }
}
