// Stand-in for the Universal Render Pipeline (UnityEngine.Rendering.Universal).
namespace UnityEngine.Rendering.Universal
{
    public class FilmGrain : VolumeComponent
    {
        public ClampedFloatParameter intensity = new ClampedFloatParameter(0, 0, 1);
    }

    public class ColorAdjustments : VolumeComponent
    {
        public ColorParameter colorFilter = new ColorParameter(Color.white);
    }

    public class LensDistortion : VolumeComponent
    {
        public ClampedFloatParameter intensity = new ClampedFloatParameter(0, -1, 1);
    }

    /// <summary>
    /// This class lacks Unity's intensity parameter.
    /// </summary>
    public class ChromaticAberration : VolumeComponent { }
}
