/*
 * Flies an object across the view from a random corner on a curving, spinning path. Start picks
 * the corner and sets the signs of direction and spin so the object heads inward. Update moves it
 * while it is visible or has not yet been seen. After it has been seen and then leaves view,
 * Update only counts down destroyAfterInvisibleTimer and destroys the object when it runs out.
 */
using UnityEngine;

public class RM_StrangeMovement : MonoBehaviour 
{
	public Vector3 direction;
	public float speed;
	public float yDirectionDelta;
	private Vector3 lastPos;
	public float rotationSpeed = 50;
	private float angle = Mathf.PI;
	public float destroyAfterInvisibleTimer = 3.0f;

	private MeshRenderer thisRenderer;
	private float halfTime;
	private bool wasVisible;

	void Start()
	{
		halfTime = destroyAfterInvisibleTimer/2.0f;
		lastPos = transform.position;
		direction.Normalize();
		
		thisRenderer = transform.GetComponent<MeshRenderer>();
		
		// set strange rotation movement
		switch(Random.Range(1, 5)) // set vectors
		{
		// Integer Random.Range excludes 5, so one of cases 1 to 4 runs. Each sets x and y of
		// direction toward the opposite corner, e.g. case 1 starts bottom-left with both positive.
		// Objects starting on the left get negative spin and those on the right get positive spin.
		case 1:
			
			transform.position = new Vector3(-1350, -585, 20);
			direction = new Vector3 (Mathf.Abs(direction.x), Mathf.Abs(direction.y), 0);
			rotationSpeed = -Mathf.Abs(rotationSpeed);
			break;
		case 2:
			
			transform.position = new Vector3(-1350, 585, 20);
			direction = new Vector3 (Mathf.Abs(direction.x), -Mathf.Abs(direction.y), 0);
			rotationSpeed = -Mathf.Abs(rotationSpeed);
			break;
		case 3:
			
			transform.position = new Vector3(1350, 585, 20);
			direction = new Vector3 (-Mathf.Abs(direction.x), -Mathf.Abs(direction.y), 0);
			rotationSpeed = Mathf.Abs(rotationSpeed);
			break;
		case 4:
			transform.position = new Vector3(1350, -585, 20);
			direction = new Vector3 (-Mathf.Abs(direction.x), Mathf.Abs(direction.y), 0);
			rotationSpeed = Mathf.Abs(rotationSpeed);
			break;
		}
		
		// yDirectionDelta takes the sign opposite to direction.y, so each frame bends the path
		// downward for a rising object and upward for a falling one. With direction.y at 0 it
		// keeps its inspector sign.
		if(direction.y != 0) // set strange movement
		{
			if(direction.y> 0)yDirectionDelta = -Mathf.Abs(yDirectionDelta);
			else yDirectionDelta = Mathf.Abs(yDirectionDelta);
		}
	}
	
	void Update () 
	{
		if(thisRenderer.isVisible || wasVisible == false){
			if(thisRenderer.isVisible && wasVisible == false) wasVisible = true;

			// eulerAngles are degrees, so the default rotationSpeed of 50 with angle π turns about
			// 157 degrees per second.
			transform.eulerAngles += new Vector3 (0, 0, angle) * Time.deltaTime * rotationSpeed; // do rotation
			transform.position += direction * speed * Time.deltaTime; // do movement
			direction += new Vector3(0, yDirectionDelta, 0); // do delta movement on Y
			direction.Normalize();
			lastPos = transform.position;
		} else {
			// The countdown is not reset if the object becomes visible again; movement resumes
			// with the shortened timer.
			if(destroyAfterInvisibleTimer <= 0f) 
				Destroy (transform.gameObject);
			destroyAfterInvisibleTimer -= Time.deltaTime;
		}
	}
}
