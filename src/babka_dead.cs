/*
 * onDead invokes the UnityEvent set on this component, if one is set.
 */
using UnityEngine;
using UnityEngine.Events;

public class babka_dead : MonoBehaviour
{
    public UnityEvent event_;

    public void onDead(){
        if (event_!=null){
            event_.Invoke();
        }
    }
}
