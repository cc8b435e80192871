/*
 * Holds settings filled by RZ_JSONParser; loopCount stays 1 when the JSON lacks it.
 */
using UnityEngine;

public class RWSwithcerData
{
	public string bundleId = string.Empty;
	public string mode = string.Empty;
	public int loopCount = 1;
}
