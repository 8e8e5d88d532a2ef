/*
 * Lets a UI element be dragged by the pointer inside its parent rectangle while the point where it
 * was grabbed stays under the pointer. Init caches the element, its parent and the camera tagged
 * MainCamera. OnBeginDrag stores the gap between the pointer and the element. OnDrag adds that gap
 * back to each new pointer point and clamps the result between m_Min and m_Max.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BRAVOLIO
{
    //顶部或底部拖动小窗口的基础类
    [RequireComponent(typeof(Image))]
    public class DragBase : MonoBehaviour ,IDragHandler,IBeginDragHandler,IEndDragHandler
    {
        public RectTransform m_trans { get;protected set; }
        public RectTransform m_parent { get;protected set; }
        protected Camera m_camera;
        protected Vector2 m_NowPos;
        protected Vector2 m_Offset;
        public Vector2 m_Max = new Vector2(9999, 9999);
        public Vector2 m_Min = new Vector2(-9999, -9999);
        /// <summary>
        /// Set by Init, so Awake skips the call when Init was already run from outside.
        /// </summary>
        private bool m_Init;
        
        private void Awake()
        {
            if(m_Init)return;
            Init();
        }
        
        public virtual void Init()
        {
            m_trans = this.transform as RectTransform;
            m_parent = m_trans.parent.transform as RectTransform;
            m_camera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
            m_Init = true;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            RectTransformUtility.ScreenPointToLocalPointInRectangle(m_parent, eventData.position,m_camera,out m_Offset);
            // Example: element at (100, 50) and pointer at (120, 40) give an offset of (-20, 10);
            // dragging the pointer to (200, 40) then places the element at (180, 50).
            m_Offset = m_trans.anchoredPosition - m_Offset;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            RectTransformUtility.ScreenPointToLocalPointInRectangle(m_parent, eventData.position,m_camera,out m_NowPos);
            m_NowPos += m_Offset;
            // Limits are in the parent's local units, and the ±9999 defaults leave the movement
            // effectively unbounded.
            m_NowPos.x = Mathf.Clamp(m_NowPos.x, m_Min.x, m_Max.x);
            m_NowPos.y = Mathf.Clamp(m_NowPos.y, m_Min.y, m_Max.y);
            m_trans.anchoredPosition = m_NowPos;
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            
        }
    }
}
