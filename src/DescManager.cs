/*
 * Writes a description into the TextMeshPro text on the same object and clears it with empty text;
 * the component is fetched in Start, so calls must come after it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DescManager : Singleton<DescManager>
{
    private TextMeshProUGUI text_mesh;
    private void Start()
    {
        text_mesh = GetComponent<TextMeshProUGUI>();
    }

    public void show_desc(string text)
    {
        text_mesh.text = text;
    }

    public void hide_desc()
    {
        text_mesh.text = "";
    }
}
