/*
 * Serializable holder for a quaternion's four components; the implicit operators copy x, y, z and
 * w both ways without normalizing, so it can be stored in place of a Quaternion.
 */
using UnityEngine;

[System.Serializable]
public struct SerializableQuaternion
{
    /// <summary>
    /// x component
    /// </summary>
    public float x;
 
    /// <summary>
    /// y component
    /// </summary>
    public float y;
 
    /// <summary>
    /// z component
    /// </summary>
    public float z;

    /// <summary>
    /// w component
    /// </summary>
        public float w;

    public SerializableQuaternion(float rX, float rY, float rZ, float rW)
    {
        x = rX;
        y = rY;
        z = rZ;
        w = rW;
    }

    /// <summary>
    /// Prints the components as [x, y, z, w].
    /// </summary>
    public override string ToString()
    {
        return $"[{x}, {y}, {z}, {w}]";
    }

    public static implicit operator Quaternion(SerializableQuaternion rValue)
    {
        return new Quaternion(rValue.x, rValue.y, rValue.z, rValue.w);
    }

    public static implicit operator SerializableQuaternion(Quaternion rValue)
    {
        return new SerializableQuaternion(rValue.x, rValue.y, rValue.z, rValue.w);
    }

}
