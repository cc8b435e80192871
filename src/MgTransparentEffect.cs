/*
 * Fades the renderer alpha of a target object over a number of frames and gives an optional second
 * target the inverse alpha. A fade starts through OnTransparent, either by direct call or through
 * the Messenger event, which is filtered by object name. Update then steps alpha each frame until
 * it reaches the end value. With autoZ, the target moves just in front of the camera during a fade
 * and goes back to its original z when a fade ends at 0.
 */
using UnityEngine;

[AddComponentMenu("Mage/Effects/Transparent")]
public class MgTransparentEffect : MonoBehaviour {
	public float speed = 1.0f;
	public bool isApply = true;
	public bool autoZ = false;
	public GameObject targetEffect;
	public GameObject targetInvertedEffect;
	private bool _noEffect = true;
	private float _duration;
	private float _endAlpha = 1.0f;
	private float _delta;
	private float _startAlpha;
	private float _alpha;
	private float _origZ;
	private string _eventType = "AE_TransparentEffect";

	/// <summary>
	/// Sets alpha on the object's own renderer and on every child renderer that has a _Color
	/// property. Reading .material gives each renderer its own material instance.
	/// </summary>
	private void _SetTransparent(float alpha, GameObject target)
	{
		Renderer r = target.GetComponent<Renderer>();
		Renderer[] rs = target.GetComponentsInChildren<Renderer>();

		if(r != null && r.material != null && r.material.HasProperty("_Color"))
		{
			Color c = r.material.color;
			c.a = alpha;
			r.material.color = c;
		}
		if(rs != null)
		{
			foreach(Renderer t in rs)
			{
				if(t.material != null && t.material.HasProperty("_Color"))
				{
					Color c = t.material.color;
					c.a = alpha;
					t.material.color = c;
				}
			}
		}
	}

	private void SetTransparent(float alpha)
	{
		if(targetEffect == null)
		{
			return;
		}
		_SetTransparent(alpha, targetEffect);
		if(targetInvertedEffect)
		{
			// The inverted target gets 1 - alpha, so the two targets cross-fade.
			_SetTransparent((1.0f-alpha), targetInvertedEffect);
		}
	}

	/// <summary>
	/// Ignored while a fade runs or when isApply is false. A frameCount of 0 or less applies
	/// alphaEnd at once. Otherwise the fade starts at 1 - alphaEnd. With speed 1 and 30 frames,
	/// duration = 30/60 = 0.5 and delta = 1/0.5 = 2 per second, so 1 fades to 0 in 0.5 s.
	/// </summary>
	public void OnTransparent(float alphaEnd, int frameCount)
	{
		if(!_noEffect || !isApply)
		{
			return;
		}
		if(frameCount <= 0)
		{
			SetTransparent(alphaEnd);
			if(autoZ && Mathf.Approximately(alphaEnd, 0.0f))
			{
				Vector3 v = targetEffect.transform.position;
				v.z = _origZ;
				targetEffect.transform.position = v;
			}
			return;
		}
		if(autoZ)
		{
			Vector3 v = targetEffect.transform.position;
			// Puts the target 0.5 units past the camera's z for the length of the fade.
			v.z = Camera.main.transform.position.z + 0.5f;
			targetEffect.transform.position = v;
		}
		_noEffect = false;
		_duration = frameCount/(this.speed*60);
		_endAlpha = alphaEnd;
		_startAlpha = (1.0f-_endAlpha);
		_alpha = _startAlpha;
		_delta = this.speed/_duration;
		if(_startAlpha > _endAlpha)
		{
			_delta *= -1;
		}
	}

	/// <summary>
	/// Responds only when stringParameter equals this object's name. floatParameter is the end
	/// alpha and intParameter the frame count.
	/// </summary>
	public void OnTransparent(AnimationEvent ae)
	{
		if (this.name != ae.stringParameter)
			return;
		OnTransparent(ae.floatParameter, ae.intParameter);
	}

	/// <summary>
	/// The target defaults to this object. Its z is recorded before any autoZ move, and each
	/// instance registers its own listener.
	/// </summary>
	void Awake()
	{
		_noEffect = true;
		if(targetEffect == null)
		{
			targetEffect = gameObject;
		}
		_origZ = targetEffect.transform.position.z;
		Messenger.AddListener<AnimationEvent>(_eventType, OnTransparent);
	}

	void Update()
	{
		if(_noEffect)
		{
			return;
		}
		// The fade ends once alpha reaches or passes the end value in the direction of delta; the
		// end value is then set exactly.
		if((_delta < 0 && _endAlpha-_alpha >= 0)||(_delta >= 0 && _endAlpha-_alpha <= 0))
		{
			SetTransparent(_endAlpha);
			_noEffect = true;
			if(autoZ && Mathf.Approximately(_endAlpha, 0.0f))
			{
				Vector3 v = targetEffect.transform.position;
				v.z = _origZ;
				targetEffect.transform.position = v;
			}
		}
		else
		{
			SetTransparent(_alpha);
		}
		// Alpha advances after it is applied, so each frame shows the value computed on the
		// previous frame.
		_alpha += _delta*Time.deltaTime;
	}

	void OnDestroy()
	{
		if(Messenger.eventTable.ContainsKey(_eventType))
		{
			Messenger.RemoveListener<AnimationEvent>(_eventType, OnTransparent);
		}
	}
}
