/*
 * Runs coroutines for callers that are not MonoBehaviours. Coroutines are stored by name so a
 * named one can be replaced or stopped, and helpers call an action after one frame or after a
 * given number of seconds. The instance is added lazily to GameManager's object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BRAVOLIO
{
    public class CoroutineManager : MonoBehaviour
    {
        private Dictionary<string, Coroutine> m_Coroutines = new Dictionary<string, Coroutine>();

        private static CoroutineManager m_Instance = null;
        public static CoroutineManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = GameManager.Instance.gameObject.AddComponent<CoroutineManager>();
                }
                return m_Instance;
            }
        }
        /// <summary>
        /// Stops any coroutine already stored under the same name first, so the Dictionary Add
        /// never meets a duplicate key.
        /// </summary>
        public void AddCoroutine(string name, IEnumerator action)
        {
            RemoveCoroutine(name);
            Coroutine coroutine = StartCoroutine(action);
            m_Coroutines.Add(name, coroutine);
        }

        public void RemoveCoroutine(string name)
        {
            Coroutine coroutine;
            if (m_Coroutines.TryGetValue(name, out coroutine))
            {
                StopCoroutine(coroutine);
                m_Coroutines.Remove(name);
            }
        }


        public void DelayStart(System.Action Action)
        {
            StartCoroutine(Delay(Action));
        }

        public void DelayStart(float Time, System.Action Action)
        {
            StartCoroutine(Delay(Time, Action));
        }

        /// <summary>
        /// Unity treats a yielded plain value such as 1 as a wait of one frame, so the action runs
        /// on the next frame.
        /// </summary>
        IEnumerator Delay(System.Action Action)
        {
            yield return 1;
            Action.Invoke();
        }

        /// <summary>
        /// WaitForSeconds uses scaled time, so while Time.timeScale is 0 the action waits until
        /// time resumes.
        /// </summary>
        IEnumerator Delay(float Time, System.Action Action)
        {
            yield return new WaitForSeconds(Time);
            Action.Invoke();
        }
    }
}
