/*
 * Swap-puzzle lock; each trigger shows the sprite whose index m_MyKey stores for it. The first
 * click selects a trigger and greys it. A second click either moves the selection, when
 * m_LimitNear is on and the two are more than one index apart, or swaps the two sprite indices.
 * After each swap the indices are joined into a string, and the lock opens if that string equals
 * any entry in m_Key.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BRAVOLIO
{
   //图片替换的解锁
   public class LockSwapSprite : LockBase
   {
      public Sprite[] m_Sprites;            //图片资源
      public string[] m_Key;                //正确密码
      public int[] m_MyKey;                 //图片索引
      /// <summary>
      /// -1 means no trigger is selected.
      /// </summary>
      private int m_SelectIndex = -1;       //当前点击的按钮索引
      public bool m_LimitNear = true;       //是否限制相邻图片交换
      
      public override void Init(string[] itemName)
      {
         base.Init(itemName);
         if (m_MyKey == null || m_MyKey.Length <= 0)
         {
            m_MyKey = new int[m_Key.Length];
         }
         for (int i = 0; i < m_Triggers.Length; i++)
         {
            m_Triggers[i].sprite = m_Sprites[m_MyKey[i]];
         }
      }
      
      public override void Btn_TriggerClick(int index)
      {
         if (m_SelectIndex == -1)
         {
            //如果没有第一个选择，那么就先存储第一次选择的
            m_SelectIndex = index;
            m_Triggers[index].color = Color.grey;
         }
         else if (m_LimitNear && Mathf.Abs(m_SelectIndex - index) > 1)
         {
            //如果第一次选择快了，那么重置
            //把快的那个颜色置為原色
            m_Triggers[m_SelectIndex].color = Color.white;
            // Reached when the two triggers are more than one index apart in m_Triggers: the
            // selection moves to the new trigger instead of swapping.
            m_Triggers[index].color = Color.grey;
            m_SelectIndex = index;
         }
         else
         {
            //否则交换两个图形
            int temp = m_MyKey[m_SelectIndex];
            m_MyKey[m_SelectIndex] = m_MyKey[index];
            m_MyKey[index] = temp;
            //切换精灵为对应图片
            m_Triggers[m_SelectIndex].sprite = m_Sprites[m_MyKey[m_SelectIndex]];
            m_Triggers[index].sprite = m_Sprites[m_MyKey[index]];
            m_Triggers[m_SelectIndex].color = Color.white;
            m_SelectIndex = -1;
            //转为字符串后判断是否正确
            string str = string.Empty;
            // Indices are joined with no separator, so m_MyKey [2, 0, 1] gives "201".
            for (int i = 0; i < m_MyKey.Length; i++)
            {
               str += m_MyKey[i];
            }

            // m_Key can list several accepted orders, and the first match opens the lock.
            for (int i = 0; i < m_Key.Length; i++)
            {
               if (str.Equals(m_Key[i]))
               {
                  LockOpen();
                  return;
               }
            }
         }
      }
   }
}
