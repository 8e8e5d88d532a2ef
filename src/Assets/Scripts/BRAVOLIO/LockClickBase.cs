/*
 * Code lock. Each trigger click appends the trigger's index as text to the entered string, and
 * once that string is as long as m_Key the two are compared. A match unlocks; a miss clears the
 * entry and flashes the triggers.
 */
using DG.Tweening;
using UnityEngine;

namespace BRAVOLIO
{
  //点击切换的解锁弹窗
    public class LockClickBase : LockBase
    {
        public string m_Key;                    //密码
        protected string m_MyKey;               //输入的密码
        
        public override void Btn_TriggerClick(int index)
        {
            m_MyKey += index;
            // Example: m_Key "021" with taps 0, 2, 1 builds "0", "02", "021", and only the third
            // tap is compared.
            if(m_MyKey.Length < m_Key.Length)return;
            if (m_Key == m_MyKey)
            {
                LockOpen();            
            }
            else
            {
                //密码错误后，清理掉之前的记录
                m_MyKey = "";
                //把按钮弹闪一下
                for (int i = 0; i < m_Triggers.Length; i++)
                {
                    m_Triggers[i].raycastTarget = false;
                    int triggerIndex = i;
                    // Four 0.1 s yoyo loops flash to black and back, and clicks on the trigger
                    // stay off until the tween ends.
                    m_Triggers[triggerIndex].DOColor(Color.black, 0.1f)
                        .SetLoops(4, LoopType.Yoyo)
                        .OnComplete(() =>
                        {
                            m_Triggers[triggerIndex].raycastTarget = true;
                        });
                }
            }
        }
    }
}
