using UnityEngine;
using System.Collections;

/// <summary>
/// Pools instances of the prefabs in caches. Prefabs with no cache fall back to plain Unity
/// Instantiate and Destroy.
/// </summary>
public class Factory : MonoBehaviour
{
    #region Public properties
    private static Factory instance;

    public ObjectCache[] caches;

    /// <summary>
    /// keeps track of teh cached objects that are active.
    /// Key[Instantiated object in scene], Value[Active or not (it should always be active)]
    /// </summary>
    private Hashtable activeCachedObjects;

    /// <summary>
    /// whether or not this should overwrite others if they also set this to true
    /// </summary>
    public bool overwriteOthers;

    /// <summary>
    /// should this call initialize automatically
    /// </summary>
    public bool initializeOnAwake = true;
    #endregion Public properties

    #region Unity Lifecycle
    /// <summary>
    /// Called when instance of component is being loaded
    /// </summary>
    void Awake()
    {
        if (initializeOnAwake)
        {
            Initialize();
        }
    }
    #endregion Unity Lifecycle

    public void Initialize()
    {
        // The first Factory wins. A later one with overwriteOthers destroys the whole root
        // hierarchy of the current instance. Without that flag it still sets up its own caches,
        // but the static calls never use them.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            if (overwriteOthers)
            {
                GameObject.Destroy(instance.transform.root.gameObject);
                instance = this;
            }
        }
        int cacheSize = 0;
        for (int i = 0; i < caches.Length; i++)
        {
            caches[i].Initialize();
            cacheSize += caches[i].cacheSize;
        }
        // Capacity is the total of all cache sizes; for example, caches of 10 and 5 give 15.
        activeCachedObjects = new Hashtable(cacheSize);
    }

    /** This instantiates an object from a prefab but does not need a monobehavior to run this
     * Instantiate(GameObject);
     */
    public static GameObject Instantiate(GameObject prefab)
    {
        return Instantiate(prefab, Vector3.zero, Quaternion.identity);
    }

    /** This instantiates an object from a prefab but does not need a monobehavior to run this
     * Instantiate(GameObject);
     */
    public static GameObject Instantiate(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        ObjectCache cache = null;
        if (instance)
        {
            // Matched by prefab reference; the first matching cache wins.
            for (int i = 0; i < instance.caches.Length; ++i)
            {
                if (instance.caches[i].prefab == prefab)
                {
                    cache = instance.caches[i];
                    break;
                }
            }
        }
        if (cache == null)
        {
            return UnityEngine.Object.Instantiate(prefab, position, rotation) as GameObject;
        }
        cache.UpdateNumberActive(1);
        // A reused object keeps its previous state apart from position, rotation and active flag.
        GameObject obj = cache.GetNextObjectInCache();
        obj.transform.position = position;
        obj.transform.rotation = rotation;
        obj.SetActive(true);
        // Recorded so Destroy can tell pooled objects apart. The entry stays, set to false, after
        // release.
        instance.activeCachedObjects[obj] = true;
        return obj;
    }

    public static void Destroy(GameObject objectToDestroy)
    {
        Destroy(objectToDestroy, true);
    }

    public static void Destroy(GameObject objectToDestroy, bool destroy)
    {
        // Sent to every object, pooled or not, before it is deactivated or destroyed.
        objectToDestroy.SendMessage("OnFactoryDestroy", SendMessageOptions.DontRequireReceiver);
        // Entries are never removed, so anything a cache ever handed out takes this branch and is
        // only deactivated.
        if (instance && instance.activeCachedObjects.ContainsKey(objectToDestroy))
        {
            // The cache is found through the object's parent, so a pooled object must stay under
            // its cache for the active count to drop.
            ObjectCache cache = GetCacheFromInstance(objectToDestroy);
            if (cache != null)
            {
                cache.UpdateNumberActive(-1);
            }
            objectToDestroy.SetActive(false);
            instance.activeCachedObjects[objectToDestroy] = false;
        }
        else if (destroy)
        {
            GameObject.Destroy(objectToDestroy);
        }
        else
        {
            // With destroy false, an unpooled object is only deactivated.
            objectToDestroy.SetActive(false);
        }
    }

    public static ObjectCache GetCacheFromPrefab(GameObject obj)
    {
        if (instance)
        {
            for (int i = 0; i < instance.caches.Length; ++i)
            {
                if (obj == instance.caches[i].prefab)
                {
                    return instance.caches[i];
                }
            }
        }
        return null;
    }

    public static ObjectCache GetCacheFromInstance(GameObject obj)
    {
        if (instance)
        {
            for (int i = 0; i < instance.caches.Length; ++i)
            {
                if (instance.caches != null && instance.caches[i])
                {
                    if (obj.transform.parent == instance.caches[i].transform)
                    {
                        return instance.caches[i];
                    }
                }
            }
        }
        return null;
    }
}
