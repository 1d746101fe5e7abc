using UnityEngine;

public class move_floors : MonoBehaviour
{
    
    void Start()
    {
    }
        
    // Update is called once per frame
    void Update()
    {
    }
}
