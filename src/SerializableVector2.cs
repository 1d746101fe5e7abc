/*
 * Serializable holder for a 2D vector, with implicit conversions to and from both Vector2 and
 * Vector3.
 */
using UnityEngine;

[System.Serializable]
public struct SerializableVector2
{
    /// <summary>
    /// x component
    /// </summary>
    public float x;
 
    /// <summary>
    /// y component
    /// </summary>
    public float y;

    public SerializableVector2(float x, float y) {
        this.x = x;
        this.y = y;
    }

    /// <summary>
    /// z is dropped, and converting back to Vector3 sets it to 0, so (1, 2, 3) comes back as (1, 2,
    /// 0).
    /// </summary>
    public SerializableVector2(Vector3 position) {
        x = position.x;
        y = position.y;
    }

    public SerializableVector2(Vector2 position) {
        x = position.x;
        y = position.y;
    }

    public override string ToString()
    {
        return $"[{x}, {y}]";
    }

    public static implicit operator Vector2(SerializableVector2 rValue)
    {
        return new Vector2(rValue.x, rValue.y);
    }

    public static implicit operator Vector3(SerializableVector2 rValue)
    {
        return new Vector3(rValue.x, rValue.y);
    }

    public static implicit operator SerializableVector2(Vector2 rValue)
    {
        return new SerializableVector2(rValue);
    }

    /// <summary>
    /// Implicit, so assigning a Vector3 here silently discards its z.
    /// </summary>
    public static implicit operator SerializableVector2(Vector3 rValue)
    {
        return new SerializableVector2(rValue);
    }

}
