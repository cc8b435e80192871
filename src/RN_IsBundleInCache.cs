using System.Collections;
using UnityEngine;

public class RN_IsBundleInCache : MonoBehaviour
{
    public string bundleName;



    public bool loaded;
    string platform;
    public bool done;

    AssetBundleManifest manifest = null;
    WWW www = null;

    public void Start()
    {
        www = null;
        manifest = null;
        done = false;
#if UNITY_ANDROID && !UNITY_EDITOR
        platform  = "Android";
#elif UNITY_EDITOR
        platform = "Android";
#endif
        StartCoroutine(DownloadAndCache());
    }

    IEnumerator DownloadAndCache()
    {
        // Wait for the Caching system to be ready
        while (!Caching.ready)
        {
            yield return null;
        }

        using (www = new WWW("http://cdn.example/App/" + platform + "/DLC_test/" + BundleInfoBindings.bundleIdentifier + "/AssetBundles"))
        {
            yield return www;
            if (www.error != null)
            {
                done = true;
                throw new System.Exception("WWW download had an error:" + www.error);
            }
            manifest = www.assetBundle.LoadAsset("AssetBundleManifest") as AssetBundleManifest;

            www.assetBundle.Unload(false);
            done = loaded = false;
        }

        
        if (Caching.IsVersionCached(
            "http://cdn.example/App/" + platform + "/DLC_test/" + BundleInfoBindings.bundleIdentifier + "/" + bundleName,
            manifest.GetAssetBundleHash(bundleName)
            ))
        {
            loaded = true;
        }
        else
        {
            loaded = false;
        }

        done = true;
    }
}
