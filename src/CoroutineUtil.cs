/*
 * Waits by real time, so a zero Time.timeScale cannot stall it; it yields once per frame.
 */
using UnityEngine;
using System.Collections;


public static class CoroutineUtil
{
    public static IEnumerator WaitForRealSeconds(float time)
    {
        float start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + time)
        {
            yield return null;
        }
    }
}
