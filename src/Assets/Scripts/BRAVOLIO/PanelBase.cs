/*
 * Base classes for panels and pop-ups whose open and close buttons go through MissionManager and
 * which toggle their own game object. PopBase runs Init from Start only if Init has not already
 * run, because every PopBase.Init call sets m_Init.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace BRAVOLIO
{
    public class PanelBase : MonoBehaviour
    {
        public bool[] m_IsDrakOpenClose = new bool[2];

        public virtual void Btn_Open()
        {
            MissionManager.Instance.OpenPanel(this);
        }

        public virtual void Init()
        {

        }

        public virtual void Open()
        {
            gameObject.SetActive(true);
        }
        public virtual void Close()
        {
            gameObject.SetActive(false);
        }
    }
    public class PopBase : MonoBehaviour
    {
        private bool m_Init;

        public virtual void Btn_Open()
        {
            MissionManager.Instance.OpenPop(this);
        }

        public virtual void Btn_Close()
        {
            MissionManager.Instance.ClosePop();
        }

        /// <summary>
        /// m_ShowBG用来控制面板打开时，是否显示背景图片
        /// </summary>
        public bool m_ShowBG = true;

        private void Start()
        {
            if (m_Init) return;
            Init();
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public virtual void Init(params string[] Paramters)
        {
            m_Init = true;
        }

        public virtual void Open()
        {
            // As the last sibling, the pop-up draws above the other children of its parent.
            transform.SetAsLastSibling();
            gameObject.SetActive(true);
        }

        public virtual void Close()
        {
            gameObject.SetActive(false);
        }
    }
}
