/*
 * Tracks every active pointer (each touch by fingerId, else the mouse) from its own Update. Each
 * frame it hit-tests the pointer's screen position against colliders and sends down, up, click,
 * enter and exit messages. Per-pointer state is kept between frames, so click and hover work
 * across frames. The static button queries read the first touch when any touch exists and fall
 * back to the mouse. Nothing is dispatched until Instance has been read once, because that read
 * creates the object.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Multi-touch input: answers the pointer's state from the mouse or the first touch, and sends
/// OnMouseDownMT, OnMouseUpMT, OnMouseUpAsButtonMT, OnMouseEnterMT and OnMouseExitMT to the object
/// whose collider is under each pointer, found through the main camera.
/// </summary>
public class InputMT : MonoBehaviour
{
	/// <summary>
	/// Instance is the only place the object is made, and it is kept across scene loads.
	/// </summary>
	private static InputMT _instance;

	private class Pointer
	{
		public GameObject pressed;
		public GameObject over;
	}

	/// <summary>
	/// Keyed by touch fingerId, with -1 for the mouse.
	/// </summary>
	private readonly Dictionary<int, Pointer> _pointers = new Dictionary<int, Pointer>();

	public static InputMT Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("_InputMT");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<InputMT>();
			}
			return _instance;
		}
	}

	public static Vector3 mousePosition
	{
		// While any finger touches, the first touch wins over the mouse.
		get { return Input.touchCount > 0 ? (Vector3)Input.GetTouch(0).position : Input.mousePosition; }
	}

	public static bool GetMouseButton(int button)
	{
		if (button == 0 && Input.touchCount > 0)
		{
			TouchPhase phase = Input.GetTouch(0).phase;
			// Began, Moved and Stationary all count as held.
			return phase != TouchPhase.Ended && phase != TouchPhase.Canceled;
		}
		return Input.GetMouseButton(button);
	}

	public static bool GetMouseButtonDown(int button)
	{
		if (button == 0 && Input.touchCount > 0)
		{
			return Input.GetTouch(0).phase == TouchPhase.Began;
		}
		return Input.GetMouseButtonDown(button);
	}

	public static bool GetMouseButtonUp(int button)
	{
		if (button == 0 && Input.touchCount > 0)
		{
			TouchPhase phase = Input.GetTouch(0).phase;
			return phase == TouchPhase.Ended || phase == TouchPhase.Canceled;
		}
		return Input.GetMouseButtonUp(button);
	}

	public static bool _GetMouseButton()
	{
		return GetMouseButton(0);
	}

	/// <summary>
	/// A 3D raycast is tried first. Only when it misses are 2D colliders checked, and the first one
	/// overlapping the point wins.
	/// </summary>
	private static GameObject HitTest(Vector3 screenPos)
	{
		Camera cam = Camera.main;
		if (cam == null)
		{
			return null;
		}
		RaycastHit hit;
		if (Physics.Raycast(cam.ScreenPointToRay(screenPos), out hit))
		{
			return hit.collider.gameObject;
		}
		// The Vector2 conversion drops the depth, so 2D overlap uses x and y only.
		Vector2 worldPos = cam.ScreenToWorldPoint(screenPos);
		foreach (Collider2D col in FindObjectsOfType<Collider2D>())
		{
			if (col.OverlapPoint(worldPos))
			{
				return col.gameObject;
			}
		}
		return null;
	}

	private void Update()
	{
		if (Input.touchCount > 0)
		{
			for (int i = 0; i < Input.touchCount; i++)
			{
				Touch t = Input.GetTouch(i);
				ProcessPointer(t.fingerId, t.position, t.phase == TouchPhase.Began, t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled, t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
			}
			return;
		}
		// The mouse is processed only in frames with no touches.
		ProcessPointer(-1, Input.mousePosition, Input.GetMouseButtonDown(0), Input.GetMouseButton(0), Input.GetMouseButtonUp(0));
	}

	private void ProcessPointer(int id, Vector3 screenPos, bool down, bool held, bool up)
	{
		Pointer p;
		if (!_pointers.TryGetValue(id, out p))
		{
			p = new Pointer();
			_pointers[id] = p;
		}
		GameObject target = HitTest(screenPos);
		if (down && target != null)
		{
			p.pressed = target;
			target.SendMessage("OnMouseDownMT", SendMessageOptions.DontRequireReceiver);
		}
		if (up)
		{
			GameObject pressed = p.pressed;
			p.pressed = null;
			if (pressed != null)
			{
				// A click needs the release over the same object that took the press. OnMouseUpMT
				// reaches the pressed object either way, after the click.
				if (pressed == target)
				{
					pressed.SendMessage("OnMouseUpAsButtonMT", SendMessageOptions.DontRequireReceiver);
				}
				pressed.SendMessage("OnMouseUpMT", SendMessageOptions.DontRequireReceiver);
			}
		}
		if (down || up)
		{
			// the receivers may have moved or removed their colliders: hover follows what is under the pointer now
			target = HitTest(screenPos);
		}
		if (target != p.over)
		{
			if (p.over != null)
			{
				p.over.SendMessage("OnMouseExitMT", SendMessageOptions.DontRequireReceiver);
			}
			p.over = target;
			if (target != null)
			{
				target.SendMessage("OnMouseEnterMT", SendMessageOptions.DontRequireReceiver);
			}
		}
		// The mouse entry (id -1) stays so hover keeps working between clicks. A finger's entry is
		// dropped once it lifts, and it gets an exit first.
		if (!held && id >= 0)
		{
			// a lifted finger hovers nothing
			if (p.over != null)
			{
				p.over.SendMessage("OnMouseExitMT", SendMessageOptions.DontRequireReceiver);
			}
			_pointers.Remove(id);
		}
	}
}
