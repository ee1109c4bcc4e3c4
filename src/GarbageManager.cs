/*
 * Queues Unity objects in a static list and destroys them in batches from one coroutine running on
 * the first manager instance. Each addition starts the loop if none is running. The loop destroys
 * everything queued, clears the list and waits a second, then stops once a pass finds nothing
 * queued.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GarbageManager : MonoBehaviour
{
    static List<UnityEngine.Object> garbageList = new List<UnityEngine.Object>();
    static GarbageManager Instance;
    static Coroutine coroutine;
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }
    // Its coroutine stops with it, so the next manager starts a new burn loop.
    void OnDestroy()
    {
        coroutine = null;
    }
    public static void AddGarbage(UnityEngine.Object obj)
    {
        if(obj == null)
        {
            return;
        }
        garbageList.Add(obj);
        Instance.DetectGarbage();
    }
    void DetectGarbage()
    {
        if (coroutine == null)
        {
            coroutine = StartCoroutine(BurnGarbage());
        }
    }
    IEnumerator BurnGarbage()
    {
        while (garbageList.Count > 0)
        {
            foreach (UnityEngine.Object item in garbageList)
            {
                if (item != null)
                {
                    Destroy(item);
                }
            }
            garbageList.Clear();
            // Objects added during this wait are destroyed on the next pass; they do not start a
            // second coroutine, because coroutine is still set.
            yield return new WaitForSeconds(1.0f);
        }
        coroutine = null;
    }
}
