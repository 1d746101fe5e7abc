// Stand-in for TextMeshPro (TMPro).
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    // Text is laid out plainly: rich-text tags take no room, each character is fontSize / 2 wide and
    // each line ('\n') fontSize high.
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] string m_text = "";
        [SerializeField] float m_fontSize = 36;
        public Material fontSharedMaterial;
        Vector2 rendered;

        public string text
        {
            get => m_text;
            set { if (m_text == value) return; m_text = value; SetVerticesDirty(); }
        }

        public float fontSize
        {
            get => m_fontSize;
            set { m_fontSize = value; SetVerticesDirty(); }
        }

        // Size of the text as last laid out (by ForceMeshUpdate or the end-of-frame rebuild).
        public Vector2 GetRenderedValues(bool onlyVisibleCharacters = true) => rendered;

        public void ForceMeshUpdate() { Rebuild(); }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            string[] lines = Regex.Replace(m_text ?? "", "<[^>]*>", "").Split('\n');
            int longest = 0;
            foreach (string line in lines) longest = Mathf.Max(longest, line.Length);
            rendered = longest == 0 ? Vector2.zero : new Vector2(longest * m_fontSize * 0.5f, lines.Length * m_fontSize);
            base.OnPopulateMesh(vh);
        }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }

    public class TMP_Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        public class DropdownEvent : UnityEvent<int> { }

        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();
        [SerializeField] int m_Value;

        // As in TMP: a change (clamped to the options) is reported to onValueChanged.
        public int value
        {
            get => m_Value;
            set
            {
                if (value == m_Value || options.Count == 0) return;
                m_Value = Mathf.Clamp(value, 0, options.Count - 1);
                onValueChanged.Invoke(m_Value);
            }
        }
    }
}
