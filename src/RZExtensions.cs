/*
 * Extension helpers for GameObjects: array membership, setting world-space scale, checking and
 * rewinding Animation playback, setting material alpha, sending PlayMaker events and finding
 * descendants by name. The hierarchy helpers differ in depth. IsAnimationPlaying with isRecursive
 * and RecursiveSetAlpha reach every descendant. RecursiveResetAnimation and
 * RecursiveSendEventToGameObject stop at direct children.
 */
using UnityEngine;

public static class RZExtensions
{
    /// <summary>
    /// Linear search that calls each entry's Equals with element. An empty array returns false, and
    /// a null entry of a reference type throws.
    /// </summary>
    public static bool Contains<T>(this T[] array, T element)
    {
        for(int i = 0; i < array.Length; i++)
        {
            if (array[i].Equals(element))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Sets localScale so the world scale becomes (x, y, z) by dividing by the parent's lossyScale.
    /// Example: a wanted 2 under a parent scale of 4 gives local 0.5. A null object is ignored, and
    /// a zero parent axis divides to infinity.
    /// </summary>
    public static void SetGlobalScale(this GameObject go, float x, float y, float z)
    {
        if ( go != null )
        {
            if (go.transform.parent != null)
            {
                Vector3 myParentScale = go.transform.parent.lossyScale;
                go.transform.localScale = new Vector3(x / myParentScale.x, y / myParentScale.y, z / myParentScale.z);
            }
            else
            {
                go.transform.localScale = new Vector3(x, y, z);
            }
        }
    }
    /// <summary>
    /// Same division as the float overload, but without the null check on go.
    /// </summary>
    public static void SetGlobalScale(this GameObject go, Vector3 scale)
    {
        if (go.transform.parent != null)
        {
            Vector3 myParentScale = go.transform.parent.lossyScale;
            go.transform.localScale = new Vector3(scale.x / myParentScale.x, scale.y / myParentScale.y, scale.z / myParentScale.z);
        }
        else
        {
            go.transform.localScale = new Vector3( scale.x, scale.y, scale.z);
        }
    }
    /// <summary>
    /// Tests the object itself first, then, with isRecursive, each child subtree in order,
    /// returning true at the first playing one. An empty name means any clip.
    /// </summary>
    public static bool IsAnimationPlaying(this GameObject go, string name = "", bool isRecursive = false)
    {
        bool result = go.IsAnimationPlay(name);

        if (result) return result;

        if ( isRecursive )
        {
            for (int i = 0; i < go.transform.childCount; i++)
            {
                result = go.transform.GetChild(i).gameObject.IsAnimationPlaying(name, true);
                
                if (result) return result;
            }
        }
        return false;
    }

    /// <summary>
    /// An object without an Animation component counts as not playing. With a name, only that clip
    /// is asked about.
    /// </summary>
    private static bool IsAnimationPlay(this GameObject go, string name = "")
    {
        Animation anim = null;

        if ((anim = go.GetComponent<Animation>()) != null)
        {
            return (!string.IsNullOrEmpty(name)) ? anim.IsPlaying(name) : anim.isPlaying;
        }
        return false;
    }

    /// <summary>
    /// When the material has no _Color property, the shader is first replaced with
    /// Unlit/AlphaSelfIllumWithFade before the alpha is written. Objects without a MeshRenderer are
    /// skipped.
    /// </summary>
    public static void SetAlpha(this GameObject go, float alpha)
    {
        if (go)
        {
            MeshRenderer mr = go.GetComponent<MeshRenderer>();
            if (mr != null)
            {
                if (!mr.material.HasProperty("_Color"))
                {
                    mr.material.shader = Shader.Find("Unlit/AlphaSelfIllumWithFade");
                }

                Color color = mr.material.color;
                color.a = alpha;
                mr.material.color = color;
            }
        }
    }

    /// <summary>
    /// Each child is set directly and then again as the root of its own recursive call, which
    /// continues down every level.
    /// </summary>
    public static void RecursiveSetAlpha(this GameObject go, float alpha)
    {

        if (go)
        {
            go.SetAlpha(alpha);
            for (int i = 0; i < go.transform.childCount; i++)
            {
                go.transform.GetChild(i).gameObject.SetAlpha(alpha);
                go.transform.GetChild(i).gameObject.RecursiveSetAlpha(alpha);
            }
        }
    }

    /// <summary>
    /// For each clip currently playing, it rewinds to time 0, samples that frame onto the object,
    /// then disables the state. Clips that are not playing are left alone.
    /// </summary>
    public static void ResetAnimation(this GameObject go)
    {
        if (go != null)
        {
            Animation anim = null;

            if ((anim = go.GetComponent<Animation>()) != null)
            {
                foreach (AnimationState animState in anim)
                {
                    string name = animState.name;
                    if (anim.IsPlaying(name))
                    {
                        anim[name].time = 0;
                        anim[name].enabled = true;
                        anim.Sample();
                        anim[name].enabled = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Resets the object and its direct children only.
    /// </summary>
    public static void RecursiveResetAnimation(this GameObject go)
    {

        if (go)
        {
            go.ResetAnimation();
            for (int i = 0; i < go.transform.childCount; i++)
            {
                go.transform.GetChild(i).gameObject.ResetAnimation();
            }
        }
    }

    /// <summary>
    /// Send Event To This PlayMakerGameObject
    /// </summary>
    public static void SendEventToGameObject(this GameObject go, string eventName)
    {
        // Does nothing for a missing object, an empty event name or an object with no
        // PlayMakerFSM. Only the component GetComponent returns receives the event.
        if (go && !string.IsNullOrEmpty(eventName))
        {
            PlayMakerFSM pmFSM;
            if (pmFSM = go.GetComponent<PlayMakerFSM>())
            {
                pmFSM.SendEvent(eventName);
            }
        }
    }

    /// <summary>
    /// Sends to the object and its direct children, not to deeper descendants.
    /// </summary>
    public static void RecursiveSendEventToGameObject(this GameObject go, string eventName)
    {
        if (go && !string.IsNullOrEmpty(eventName))
        {
            go.SendEventToGameObject(eventName);
            for (int i = 0; i < go.transform.childCount; i++)
            {
                go.transform.GetChild(i).gameObject.SendEventToGameObject(eventName);
            }
        }
    }

    /// <summary>
    /// ReturnGameObject IfHas 
    /// </summary>
    public static GameObject GetChildByName(this GameObject go, string name)
    {
        // Depth-first search: each child is tested and then searched below before its next sibling
        // is tried, so the first match in that order wins. A null or empty name never matches, and
        // the result is then null.
        if (go == null)
        {
            return null;
        }

        foreach (Transform child in go.transform)
        {
            if (!string.IsNullOrEmpty(name) && child.name == name)
            {
                return child.gameObject;
            }
            GameObject returnChild = child.gameObject.GetChildByName(name);
            if (returnChild != null)
            {
                return returnChild;
            }
        }
        return null;
    }
}
