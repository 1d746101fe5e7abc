/*
 * A MonoBehaviour whose Start and Update methods have empty bodies.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomMenuItem : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
