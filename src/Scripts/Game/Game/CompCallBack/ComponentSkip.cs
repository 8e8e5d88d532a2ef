/*
 * While enabled, offers a skip in the bag window for the LockBase on the same object. Taking the
 * skip stores m_SkipID in PlayerPrefs and opens the lock. Update polls the lock and, once it
 * reports open, hides the offer and disables itself.
 */
using UnityEngine;

namespace BRAVOLIO
{
    public class ComponentSkip : MonoBehaviour
    {

        public string m_SkipID;
        public int m_Consume = 10;

        /// <summary>
        /// Fetched in Start, which runs after the first OnEnable, so the skip callback must not run
        /// before Start.
        /// </summary>
        LockBase m_Lock;
        void Start()
        {
            m_Lock = GetComponent<LockBase>();
        }

        void Update()
        {
            if (m_Lock.m_LockOpend)
            {
                enabled = false;
                WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).HideSkip();
            }
        }
        void OnEnable()
        {
            WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).ShowSkip(m_Consume, m_SkipID, () =>
                {
                    PlayerPrefs.SetInt(m_SkipID, 1);
                    m_Lock.LockOpen();
                });
        }
        void OnDisable()
        {
            WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).HideSkip();
        }
       
    }
}
