/*
 * Keeps a process-wide map from a name to an asset string, held in a static dictionary shared by
 * all callers.
 */
using UnityEngine;
using System.Collections.Generic;

public class RN_DLCparameters : MonoBehaviour
{
    
    public static Dictionary<string, string> dlcName = new Dictionary<string, string>();

    public static void SetDLC_ParamsAsset(string CrossName, string Asset)
    {
        // Dictionary.Add throws on a key that is already present, and the lookup below throws on a
        // missing key.
        dlcName.Add(CrossName, Asset);
    }
    public static string GetDLC_ParamsAsset(string CrossName)
    {
        return dlcName[CrossName];
    }
}
