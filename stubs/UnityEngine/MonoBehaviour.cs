// Stand-in for the Unity engine (UnityEngine).
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Unity's string-named StartCoroutine and StopCoroutine overloads and its Invoke methods are
    /// absent from this stub.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool engAwoken, engStarted;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (engDead || engGo == null || !engGo.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            Host.s_Coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var co in Host.s_Coroutines) if (co.engOwner == this && co.engRoot == routine) co.engDone = true;
        }
        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.engOwner == this) routine.engDone = true;
        }
        public void StopAllCoroutines()
        {
            foreach (var co in Host.s_Coroutines) if (co.engOwner == this) co.engDone = true;
        }

        public static void print(object message) => Debug.Log(message);
    }
}
