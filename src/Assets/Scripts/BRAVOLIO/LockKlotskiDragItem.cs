/*
 * One sliding block. It holds its board cell, its width and height in cells and its move type. It
 * forwards begin, drag and end events, with the pointer delta, to the LockKlotskiBase given to
 * Init, which also updates m_PosX and m_PosY after each move.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Vector2 = UnityEngine.Vector2;

namespace BRAVOLIO
{
    //多宫格拖动的类，存储物体的位置和大小等信息
    public class LockKlotskiDragItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        //物体左下角在检查矩阵中的索引位置
        public int m_PosX;
        public int m_PosY;
        public int m_SizeX;         //物体的宽
        public int m_SizeY;         //物体的高
        /// <summary>
        /// With values other than 0 and 1, the lock leaves this block unmoved.
        /// </summary>
        public int m_MoveType;      //移动类型 0 为水平移动 1 为垂直移动
        private LockKlotskiBase m_Lock;     //拖动物体所在的解锁弹窗
        
        
        public void Init(LockKlotskiBase Lock)
        {
            m_Lock = Lock;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            m_Lock.DragBegin(this);
        }

        public void OnDrag(PointerEventData eventData)
        {
            m_Lock.DragMove(this, eventData.delta);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            m_Lock.DragEnd(this);
        }
    }
}
