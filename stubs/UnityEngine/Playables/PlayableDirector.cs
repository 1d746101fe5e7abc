// Stand-in for Unity timelines (UnityEngine.Playables).
namespace UnityEngine.Playables
{
    public class PlayableDirector : Behaviour { }
}
