/*
 * Rotation lock. Each click turns a trigger by one step of 360 / m_MaxKey degrees, with m_Sign
 * setting the direction, and counts the step modulo m_MaxKey. The lock opens when every count
 * equals m_Key.
 */
using DG.Tweening;
using UnityEngine;

namespace BRAVOLIO
{
   //旋转框的解锁弹窗
   public class LockRotateBase : LockBase
   {
      protected RectTransform[] m_Trans;      
      public int m_MaxKey;                //每个角度路径最大值
      public int[] m_Key;                 //存储正确位置的
      public int[] m_MyKey;               //存储当前所处角度路径
      protected float m_StepAngle;        //每次旋转多少度
      public int m_Sign = -1;

      public override void Init(string[] itemName)
      {
         base.Init(itemName);
         //每次旋转角度
         m_StepAngle = (360f / m_MaxKey) * m_Sign;
         // Example step: m_MaxKey 4 and m_Sign -1 give -90 degrees per click.
         m_Trans = new RectTransform[m_Triggers.Length];
         if (m_MyKey == null || m_MyKey.Length <= 0)
         {
            m_MyKey = new int[m_Key.Length];
         }
         for (int i = 0; i < m_Triggers.Length; i++)
         {
            m_Trans[i] = m_Triggers[i].rectTransform;
            // A preset m_MyKey from the inspector becomes a starting rotation; the zeros created
            // above leave the triggers as they are.
            m_Trans[i].Rotate(new Vector3(0, 0, m_StepAngle * m_MyKey[i]));
         }
      }

      public override void Btn_TriggerClick(int index)
      {
         //计算当前的角度位置
         m_MyKey[index] = ++m_MyKey[index] % m_MaxKey;
         // The step is added to the current local angle, so m_MaxKey clicks make a full turn and
         // line up with the count's wrap to 0.
         m_Trans[index].DORotate(new Vector3(0,0,m_StepAngle), 0.1f, RotateMode.LocalAxisAdd);

         for (int i = 0; i < m_MyKey.Length; i++)
         {
            if(m_MyKey[i] != m_Key[i])return;
         }
         
         LockOpen();
      }
   }
}
