// Stand-in for Unity video (UnityEngine.Video).
namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour { }
}
