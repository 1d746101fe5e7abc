/*
 * Plain holder pairing a dialog text with its numeric id.
 */
using UnityEngine;

public class DialogSmallPart
{
    public DialogSmallPart(string text, int id, int link = -1){
        this.text = text;
        this.id = id;
    }
    public string text;
    public int id;
}
