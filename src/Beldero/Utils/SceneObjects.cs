/*
 * Finds scene objects of a given type. With include_inactive false it searches only active objects
 * through Object.FindObjectsOfType; otherwise it uses Resources.FindObjectsOfTypeAll and skips
 * anything carrying any HideAndDontSave flag bit. Components and Objects are the base enumerators;
 * Transforms, Roots, ByName and ByTag filter or reshape their output, and FirstComponent picks one
 * component, preferring active or enabled ones.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Beldero.Utils {
    public static class SceneObjects {
        /// <summary>
        /// An object sharing any single bit with this mask counts as not belonging to the scene on
        /// the inactive-inclusive paths.
        /// </summary>
        private static HideFlags NonSceneHideFlags = (HideFlags.HideAndDontSave);

        /// <summary>
        /// Being an iterator, this runs no search until the result is enumerated, and it searches
        /// again on each new enumeration.
        /// </summary>
        public static IEnumerable<T> Components<T> (bool include_inactive = true) where T : Component {
            if (!include_inactive) {
                Object[] array = Object.FindObjectsOfType (typeof(T));
                for (int index = 0; index < array.Length; ++index) {
                    T t = array[index] as T;
                    // The as-cast gives null for a found object that is not a T, and Unity's
                    // overloaded equality also treats destroyed objects as null, so both are
                    // skipped.
                    if (!((Object) t == (Object) null))
                        yield return t;
                }
                yield break;
            }

            Object[] array1 = Resources.FindObjectsOfTypeAll (typeof(T));
            for (int index = 0; index < array1.Length; ++index) {
                T t = array1[index] as T;
                if (!((Object) t == (Object) null)) {
                    // The bitwise AND is zero only when hideFlags shares no bit with the mask.
                    if ((t.hideFlags & SceneObjects.NonSceneHideFlags) == HideFlags.None)
                        yield return t;
                }
            }
        }

        public static IEnumerable<GameObject> Objects (bool include_inactive = true) {
            if (!include_inactive) {
                Object[] array = Object.FindObjectsOfType (typeof(GameObject));
                for (int index = 0; index < array.Length; ++index) {
                    GameObject gameObject = array[index] as GameObject;
                    yield return gameObject;
                }
                yield break;
            }

            Object[] array1 = Resources.FindObjectsOfTypeAll (typeof(GameObject));
            for (int index = 0; index < array1.Length; ++index) {
                GameObject gameObject = array1[index] as GameObject;
                if ((gameObject.hideFlags & SceneObjects.NonSceneHideFlags) == HideFlags.None)
                    yield return gameObject;
            }
        }

        public static IEnumerable<Transform> Transforms (bool include_inactive = true) {
            return SceneObjects.Components<Transform> (include_inactive);
        }

        public static HashSet<Transform> Roots (bool include_inactive = true) {
            HashSet<Transform> hashSet = new HashSet<Transform> ();
            foreach (Transform transform in SceneObjects.Components<Transform> (include_inactive))
                hashSet.Add (transform.root);
            return hashSet;
        }

        public static IEnumerable<GameObject> ByName (string name, bool include_inactive = true) {
            foreach (GameObject current in SceneObjects.Objects (include_inactive)) {
                if (current.name == name)
                    yield return current;
            }
        }

        public static IEnumerable<GameObject> ByTag (string tag, bool include_inactive = true) {
            foreach (GameObject current in SceneObjects.Objects (include_inactive)) {
                if (current.tag == tag)
                    yield return current;
            }
        }

        /// <summary>
        /// Returns null when nothing matches, and the second flag chooses which test counts as
        /// active.
        /// </summary>
        public static T FirstComponent<T> (bool include_inactive = true, bool checkOnlyGameObj = true) where T : Component {
            if (checkOnlyGameObj) {
                if (!include_inactive)
                    return Object.FindObjectOfType<T>();
                T firstInactive = default(T);
                foreach (T component in SceneObjects.Components<T>(include_inactive)) {
                    if (component.gameObject.activeInHierarchy)
                        return component;
                    // Only the earliest fallback is kept, while the loop goes on looking for an
                    // active one.
                    if ((Object)firstInactive == (Object)null)
                        firstInactive = component;
                }
                return firstInactive;
            }
            // Reached with either value of include_inactive, and enabled state is judged by
            // ObjectUtils.IsComponentEnabled.
            T firstDisabled = default(T);
            foreach (T component in SceneObjects.Components<T>(include_inactive)) {
                if (ObjectUtils.IsComponentEnabled(component, true))
                    return component;
                if ((Object)firstDisabled == (Object)null)
                    firstDisabled = component;
            }
            return firstDisabled;
        }
    }
}
