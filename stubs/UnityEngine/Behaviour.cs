// Stand-in for the Unity engine (UnityEngine).

namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool engEnabled = true, engOn;

        public bool enabled
        {
            get => engEnabled;
            set
            {
                if (engEnabled == value) return;
                engEnabled = value;
                if (engDead || engGo == null) return;
                if (value) { if (engGo.activeInHierarchy) Host.Activate(this); }
                else if (engOn) { engOn = false; Host.Send(this, "OnDisable"); }
            }
        }
        public bool isActiveAndEnabled => engEnabled && engGo != null && engGo.activeInHierarchy;
    }
}
