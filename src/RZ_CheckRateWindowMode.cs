/*
 * Activates the child whose name equals the stored rateWindowMode preference and deactivates every
 * other child. When no key is stored, the children keep their current state.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

public class RZ_CheckRateWindowMode : MonoBehaviour 
{
	void Start()
	{
		if(PlayerPrefs.HasKey("rateWindowMode")) // Do if key is exsist
		{
			string mode = PlayerPrefs.GetString("rateWindowMode"); // Get mode from PlayerPrefs

			for(int i = 0; i < transform.childCount; i ++)
			{
				GameObject obj = transform.GetChild(i).gameObject;
				if(obj.name == mode) obj.SetActive(true);
				else obj.SetActive(false);
			}
		}
	}
}
