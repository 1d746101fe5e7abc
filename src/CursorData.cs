/*
 * Serializable pairing of a cursor type with the sprite shown for it.
 */
using System;
using UnityEngine;

[Serializable]
public class CursorData {
    public cursor_type cur_type;
    public Sprite sprite;

    public CursorData(cursor_type cur_type, Sprite sprite) {
        this.sprite = sprite;
        this.cur_type = cur_type;
    }
}
