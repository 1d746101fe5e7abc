using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs its action after wait_time seconds unless stopped first.
/// </summary>
public class WaitBeforeAction : MonoBehaviour
{
    public float wait_time;
    public CommonAction action;

    IEnumerator waiter;
    public void start_wait(){
        // A pending run is stopped first; the enumerator is kept so stop_waiter can stop this exact run.
        stop_waiter();
        waiter = execute();
        StartCoroutine(waiter);
    }

    public void stop_waiter(){
        if (waiter != null){
            StopCoroutine(waiter);
            waiter = null;
        }
    }

    IEnumerator execute(){
        yield return new WaitForSeconds(wait_time);
        action.forced_execute();
    }
}
