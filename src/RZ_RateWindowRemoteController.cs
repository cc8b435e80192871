/*
 * Starts the rate-window config download on Awake; Run ignores repeat calls while a load is in
 * progress.
 */
using UnityEngine;

public class RZ_RateWindowRemoteController : MonoBehaviour 
{
	void Awake()
	{
		RZ_RateLoader.Run("http://updates.example/App/Android/FunnyFoods2/DLC_test.json");
		Debug.Log("RUN");
	}
}
