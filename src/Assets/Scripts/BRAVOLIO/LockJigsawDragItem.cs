/*
 * One jigsaw piece. It holds its target and movement bounds and passes begin, drag and end events,
 * with the pointer delta, to the LockJigsawBase given to Init, which does all the moving and
 * checking.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Vector2 = UnityEngine.Vector2;

namespace BRAVOLIO
{
    //每个拼图拖动的类
    public class LockJigsawDragItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public Vector2 m_TargetPos;                 //正确时的坐标
        public Vector2 m_MaxPos = new Vector2(265, 265);        //设置物体移动时最大可移动范围
        public Vector2 m_MinPos = new Vector2(-265, -265);      //设置物体移动时最小可移动范围
        /// <summary>
        /// Null until Init runs, so the lock's Init has to come before any drag on this piece.
        /// </summary>
        private LockJigsawBase m_Lock;              //该物体所在的解锁弹窗

        public void Init(LockJigsawBase Lock)
        {
            m_Lock = Lock;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            m_Lock.DragBegin(this);
        }

        public void OnDrag(PointerEventData eventData)
        {
            m_Lock.DragMove(this,eventData.delta);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            m_Lock.DragEnd(this);
        }
    }
}
