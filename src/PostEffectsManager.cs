using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

/// <summary>
/// Reads the film grain from the volume profile on start.
/// </summary>
public class PostEffectsManager : MonoBehaviour
{
    FilmGrain grain;

    void Start()
    {
        GetComponent<Volume>().profile.TryGet<FilmGrain>(out grain);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
