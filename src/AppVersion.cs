/*
 * At start, writes the static MainCharacter.version to a label, prefixed with "v.".
 */
using TMPro;
using UnityEngine;

public class AppVersion : MonoBehaviour
{
    public TextMeshProUGUI textMesh;

    private void Start()
    {
        textMesh.text = "v." + MainCharacter.version;
    }
}
