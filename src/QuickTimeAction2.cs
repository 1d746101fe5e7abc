/*
 * Empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class QuickTimeAction2 : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
