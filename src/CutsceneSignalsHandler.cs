using UnityEngine;

/// <summary>
/// Both Unity callbacks are empty, so attaching this component adds no behaviour.
/// </summary>
public class CutsceneSignalsHandler: MonoBehaviour
{
    // Start is called before the first frame update
    private void Start()
    {
        
    }

    // Update is called once per frame
    private void Update()
    {
        
    }
}
