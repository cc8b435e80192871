/*
 * Downloads the rate-window config through the DLCLoader base. On a successful parse it allows the
 * rate window to open, sets its mode to "algoritm" and copies loopCount into the global
 * FF2/RWNeedGamesCounter. Network errors, parse failures and exceptions set _isRetryLoad instead.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using HutongGames.PlayMaker;
using Beldero.Utils;

public class RZ_RateLoader : DLCLoader
{
	// Fix seconds start load for many objects
	private static bool __isLoading = false;
	
  	internal static void Run(string uri)
	{
		// The static flag makes further calls return early until DoAfterLoadingPackage clears it.
		if (__isLoading) return;

        var data = new Dictionary<string, string>(1) { { "RWSwitcher", uri } };
        RunLoader<RZ_RateLoader>(data, 0.2f, 5, 5.0f);

		__isLoading = true;
	}

    protected override void DoAfterLoadingItem(string key, WWW www)
    {
	    // Returns without touching any results when the base class has set _isBreakPackRequest.
	    if (_isBreakPackRequest) return;

		try
		{
			if(www == null || string.IsNullOrEmpty(www.error) == false)
			{
				_isRetryLoad = true;
				return;
			}
			
			var data = RZ_JSONParser.JSONParse(Encoding.UTF8.GetString(www.bytes));
			if (data == null)
			{
				_isRetryLoad = true;
				return;
			}

			// Runs only after a successful download and parse.
			PlayerPrefs.SetInt("isEnableOpenRateWindow",1); // Set possible to open
			PlayerPrefs.SetString("rateWindowMode","algoritm");
			FsmVariables.GlobalVariables.GetFsmInt("FF2/RWNeedGamesCounter").Value = data.loopCount;
		}
		catch
		{
			_isRetryLoad = true;
		}
    }

    protected override void DoAfterLoadingPackage()
    {
		__isLoading = false;

	}
}
