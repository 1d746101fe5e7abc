using System;
using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// Delayed calls, run as coroutines on scaled time, and random picks.
/// </summary>
public class Utils : Singleton<Utils>
{
    public static void SetTimeOut(Action f, float seconds)
    {
        Instance.setTimeOut(f, seconds);
    }

    public void setTimeOut(Action f, float seconds)
    {
        StartCoroutine(time_out(f, seconds));
    }

    IEnumerator time_out(Action f, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        f();
    }

    public static T Rand<T>(T[] array)
    {
        return array[UnityEngine.Random.Range(0, array.Length)];
    }

    /// <summary>
    /// Never returns except while the array holds anything else, e.g. to avoid repeating the last
    /// pick.
    /// </summary>
    public static T Rand<T>(T[] array, T except)
    {
        var others = array.Where(x => !Equals(x, except)).ToArray();
        return others.Length == 0 ? Rand(array) : Rand(others);
    }
}
