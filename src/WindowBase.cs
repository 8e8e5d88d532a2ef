/*
 * Base for every window: Init records the window's name, Open activates the GameObject and moves
 * it last among its siblings so UI draws it above them, and Close deactivates it.
 */
using BRAVOLIO;
using UnityEngine;

namespace BRAVOLIO
{
    public class WindowBase : MonoBehaviour
    {
        public WindowName m_WindowName { get; private set; }
        public Depth m_Depth;
        public virtual void Init(WindowName Name)
        {
            m_WindowName = Name;

        }

        public virtual void Open()
        {
            if (!gameObject.activeInHierarchy)
            {
                gameObject.SetActive(true);
            }
            transform.SetAsLastSibling();
                        
        }

        public virtual void Close()
        {
            if (gameObject.activeInHierarchy)
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Plays the click effect, then calls the virtual Close, so a subclass's override runs.
        /// </summary>
        public void Btn_CloseWindow()
        {
            SoundManager.Instance.PlayEffect(SoundName.common_button);
            Close();
        }


    }

}
