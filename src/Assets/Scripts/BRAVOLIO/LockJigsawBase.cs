/*
 * Jigsaw lock; each trigger carries a LockJigsawDragItem that forwards its drag events here. A
 * dragged piece is raised above its siblings and moved by half the pointer delta within its own
 * bounds. On release it snaps to its target if it is close enough. A snapped piece loses its
 * raycast target, and once every trigger has lost it the lock opens.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BRAVOLIO
{
   //图片拼图的解锁弹窗
   public class LockJigsawBase : LockBase
   {
      public float m_Tolerance;         //误差值
      /// <summary>
      /// The piece being dragged: set by DragBegin and used by DragMove and DragEnd.
      /// </summary>
      private RectTransform m_DragItemTrans;  //拖拽物体的位置信息
      
      public override void Init(string[] itemName)
      {
         base.Init(itemName);
         for (int i = 0; i < m_Triggers.Length; i++)
         {
            m_Triggers[i].GetComponent<LockJigsawDragItem>().Init(this);
         }
      }

      //拼图开始拖动时调用
      public void DragBegin(LockJigsawDragItem Item)
      {
         m_DragItemTrans = Item.GetComponent<RectTransform>();
         // As the last sibling, the piece is drawn on top of the other pieces.
         m_DragItemTrans.SetAsLastSibling();
      }
      
      //拼图拖动中调用
      public void DragMove(LockJigsawDragItem Item, Vector2 Delta)
      {
         m_DragItemTrans.anchoredPosition += Delta/2;
         Vector2 tempPos = m_DragItemTrans.anchoredPosition;
         tempPos.x = Mathf.Clamp(tempPos.x, Item.m_MinPos.x, Item.m_MaxPos.x);
         tempPos.y = Mathf.Clamp(tempPos.y, Item.m_MinPos.y, Item.m_MaxPos.y);
         m_DragItemTrans.anchoredPosition = tempPos;
      }
      
      //拼图拖动结束时调用，当完全正确时会弹闪并且禁止拖动
      public void DragEnd(LockJigsawDragItem Item)
      {
         Vector2 offset = m_DragItemTrans.anchoredPosition - Item.m_TargetPos;
         // Example: with m_Tolerance 20, an offset of (15, -18) snaps, while (25, 0) stays where
         // it was dropped.
         if (Mathf.Abs(offset.x) <= m_Tolerance && Mathf.Abs(offset.y) <= m_Tolerance)
         {
            Item.GetComponent<Image>().raycastTarget = false;
            //完全正确的话要无法拖动了。锁死在那
            m_DragItemTrans.DOAnchorPos(Item.m_TargetPos,0.25f).OnComplete(() => 
            {
               for (int i = 0; i < m_Triggers.Length; i++)
               {
                  // A piece that is still clickable is not placed yet, so the lock stays shut.
                  if(m_Triggers[i].raycastTarget)return;
               }
               LockOpen();                
            });
         }
      }
   }
}
