/*
 * Slider lock. Each trigger click steps its bar to the next of m_MaxKey positions along m_Distance
 * from its start, wrapping back to the start after the last. The lock opens when every bar's step
 * equals m_Key.
 */
using DG.Tweening;
using UnityEngine;

namespace BRAVOLIO
{
   //摆动滑条的解锁弹窗
   public class LockMoveBase : LockBase
   {
      public RectTransform[] m_MoveTrans;     
      public int m_MaxKey;                  //设置每次摆动的最大路径值
      public int[] m_Key;                   //正确的密码
      public Vector2 m_Distance;            //方向和马力
      private Vector2[] m_OriginPos;        //物体的原位置
      private int[] m_MyKey;                //点击时计算的路径
      
      // Init is called once, before the pop is first opened
      public override void Init(string[] itemName)
      {
         // Start positions are read here, before base.Init. m_MoveTrans is indexed by trigger
         // index, so it needs at least as many entries as m_Triggers.
         m_MyKey = new int[m_Key.Length];
         //获取每个拖动物体的原位置
         m_OriginPos = new Vector2[m_Triggers.Length];
         for (int i = 0; i < m_Triggers.Length; i++)
         {
            m_OriginPos[i] = m_MoveTrans[i].anchoredPosition;
         }
         base.Init(itemName);
      }

      //被点击时调用
      public override void Btn_TriggerClick(int index)
      {
         //计算索引对应的路径位置
         m_MyKey[index] = ++m_MyKey[index] % m_MaxKey;
         //计算出该路径所需要添加的偏移
         Vector2 distance = m_MyKey[index] * m_Distance;
         //在原本位置的基础上让物体移动到点击到的位置
         m_MoveTrans[index].DOAnchorPos(m_OriginPos[index] + distance,0.1f);

         // Steps cycle from 0 to m_MaxKey - 1. Example: with m_MaxKey 3 and m_Distance (0, 40),
         // steps 0, 1, 2 place a bar at +0, +40 and +80, and the next click returns it to its
         // start.
         for (int i = 0; i < m_MyKey.Length; i++)
         {
            if(m_MyKey[i] != m_Key[i])return;
         }
         
         LockOpen();
      }
   }
}
