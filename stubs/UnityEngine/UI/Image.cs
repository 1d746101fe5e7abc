// Stand-in for Unity UI (UnityEngine.UI).
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1;
        public float alphaHitTestMinimumThreshold;

        public Sprite sprite
        {
            get => m_Sprite;
            set { if (m_Sprite == value) return; m_Sprite = value; SetVerticesDirty(); }
        }

        public float fillAmount
        {
            get => m_FillAmount;
            // Drawn as Graphic's plain quad, ignoring sprite and fill, unlike Unity.
            set { m_FillAmount = Mathf.Clamp01(value); SetVerticesDirty(); }
        }
    }
}
