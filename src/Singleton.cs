/*
 * Gives each component type T one shared instance: the first Instance call finds one in the scene
 * or else creates a GameObject named after T holding a new one, and caches it; the lock serializes
 * that lookup.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static bool m_ShuttingDown = false; 
	private static object m_Lock = new object();
	private static T m_Instance;

	public static T Instance {
		get { 
			lock(m_Lock) { 
				if(m_Instance == null) {
					m_Instance = (T) FindObjectOfType(typeof(T));
					if (m_Instance == null) {
						GameObject singleton = new GameObject();
						m_Instance = singleton.AddComponent<T>();
						singleton.name = typeof(T).ToString() + " (Singleton)";
					}
				}
				return m_Instance;
			}
		}
	}

	#region Unity lifecycle
	void OnApplicationQuit() {
		m_ShuttingDown = true;
	}

	void OnDestroy() {
		m_ShuttingDown = true;
	}

	void Awake() {
		m_ShuttingDown = false;
	}
	#endregion
}
