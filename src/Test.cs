/*
 * Shows the QuickTimeAction on this object through QuickTimeMesh when the scene starts.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
    QuickTimeAction action;
    void Start()
    {
        action = GetComponent<QuickTimeAction>();
        QuickTimeMesh.Instance.show(action);
    }
}
