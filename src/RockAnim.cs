using UnityEngine;

/// <summary>
/// Component with empty Start and Update.
/// </summary>
public class RockAnim : MonoBehaviour
{
    private void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
