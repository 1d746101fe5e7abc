using UnityEngine;
using UnityEngine.Rendering.Universal;

/// <summary>
/// Reads the FilmGrain component on start.
/// </summary>
public class PostEffectsManager : MonoBehaviour
{
    FilmGrain grain;

    void Start()
    {
        var film_grain = GetComponent<FilmGrain>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
