// The start: plays the host's part. It resets the stand-in engine, creates the main camera, starts the
// app as Unity would load it, runs frames until AppState's start sequence is done, and prints the log
// and each global singleton as it is started.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using Object = UnityEngine.Object;

static class Program
{
	static void Main()
	{
		Host.Reset(Environment.GetEnvironmentVariable("UNITY_DATA_PATH"));
		Host.echoLog = true;
		GameObject camera = new GameObject("Main Camera", typeof(Camera));
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0f, 0f, -10f);

		GlobalSingletonBehaviour<AppState>.Run(false);
		HashSet<string> started = new HashSet<string>();
		for (int frame = 0; frame < 600; frame++)
		{
			Host.Frame();
			foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
				if ((go.name.StartsWith(AppConfig.prefixAutoGlobalSingleton) || go.name == "_InputMT") && started.Add(go.name))
					Console.WriteLine(go.name.Replace(AppConfig.prefixAutoGlobalSingleton, "") + " started");
			bool downloading = Object.FindObjectOfType<ZalteRex.Services.DynamicLinks.AppsIdContoller>() != null;
			if (started.Contains(AppConfig.prefixAutoGlobalSingleton + "CPStateController") && !downloading) break;
			Thread.Sleep(5);
		}
	}
}
