/*
 * On a particle hit, logs the collider's box and sphere components, and activates this object's
 * first child if the hit object has a BoxCollider.
 */
using UnityEngine;
using HutongGames.PlayMaker;
public class Brizgi : MonoBehaviour
{

    void OnParticleCollision(GameObject collider)
    {
    	Debug.Log(collider.GetComponent<BoxCollider> ());

   		Debug.Log(collider.GetComponent<SphereCollider> ());

        if (collider.GetComponent <BoxCollider> ())
        {
        	this.gameObject.transform.GetChild (0).gameObject.SetActive (true);
		
        }
    }
}
