// Stand-in for the Unity engine's MonoBehaviour: a script whose messages (Awake, OnEnable, Start,
// Update, ...) are found by name, and its coroutines.
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Wake runs Awake once, and runs OnEnable whenever the script comes alive in an active
    /// hierarchy; Sleep calls StopAllCoroutines before OnDisable.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool Awoken;
        internal bool Live;
        internal bool Started;

        internal void Wake()
        {
            if (!Awoken)
            {
                Awoken = true;
                Engine.Call(this, "Awake");
            }
            if (!Live && gameObject.activeInHierarchy)
            {
                Live = true;
                Engine.Call(this, "OnEnable");
            }
        }

        internal void Sleep()
        {
            if (!Live) return;
            Live = false;
            StopAllCoroutines();
            Engine.Call(this, "OnDisable");
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Engine.Find(GetType(), methodName, 0).Invoke(this, null));
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this);
        }
    }
}
