using UnityEngine;

/// <summary>
/// Start and Update are both empty, so this component adds no behaviour.
/// </summary>
public class ChangeSceneParticle : MonoBehaviour
{
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
