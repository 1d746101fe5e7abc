/*
 * Turns the local path nodes into world positions once, in Awake, so later moves of the object
 * don't shift them.
 */
using UnityEngine;

[SelectionBase]
public class MovingTarget : MonoBehaviour {
    [HideInInspector]
    public Vector3[] localNodes = new Vector3[1];
    public float[] waitTimes = new float[1];
    protected Vector3[] m_WorldNode;
    public Vector3[] worldNode { get { return m_WorldNode; } }

    void Awake () {
       
		m_WorldNode = new Vector3[localNodes.Length];

        for (int i = 0; i < m_WorldNode.Length; i++) {
			m_WorldNode [i] = transform.TransformPoint (localNodes [i]);
		}
	}

    /// <summary>
    /// Returns node i+1, so getPoint(0) gives node 1; past the last node it returns the zero
    /// vector.
    /// </summary>
    public Vector3 getPoint(int i = 0){
        if ((i + 1) >= m_WorldNode.Length){
            return new Vector3(0,0,0);
        }
        return m_WorldNode[i+1];
    }
}
