// Stand-in for Cinemachine (Cinemachine).
using UnityEngine;

namespace Cinemachine
{
    /// <summary>A stage of a virtual camera's pipeline, held on the camera's object or a child of it.</summary>
    public abstract class CinemachineComponentBase : MonoBehaviour { }

    /// <summary>The noise stage: the shake gains a camera applies.</summary>
    public class CinemachineBasicMultiChannelPerlin : CinemachineComponentBase
    {
        public float m_AmplitudeGain = 1;
        public float m_FrequencyGain = 1;
    }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase => GetComponentInChildren<T>();
    }
}
