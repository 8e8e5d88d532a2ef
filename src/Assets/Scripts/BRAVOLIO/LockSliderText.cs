/*
 * Digit-wheel lock. Each trigger click advances its column's digit by one modulo m_MaxKey and
 * moves that column's content to m_ItemSpace times the digit. Once all digits equal m_Key, the
 * lock opens after the last move finishes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BRAVOLIO
{
    //移动数字解锁的弹窗
    public class LockSliderText : LockBase
    {
        public RectTransform[] m_ContentTrans;      //移动的物体
        public int[] m_Key;                         //正确的密码
        private int[] m_MyKey;                      //玩家当前的输入结果
        public float m_ItemSpace;                   //每个数字的大小
        public int m_MaxKey = 10;                   //数字的最大值
        
        // Start is called before the first frame update
        void Start()
        {
            // Filled here in Start, not in Init.
            m_MyKey = new int[m_Key.Length];
        }

        public override void Btn_TriggerClick(int index)
        {
            //计算索引位置
            m_MyKey[index] = ++m_MyKey[index] % m_MaxKey;
            //移动物体
            Tweener tweener = m_ContentTrans[index].DOAnchorPosY(m_ItemSpace*m_MyKey[index],0.1f);
            // The y target is absolute: with m_MaxKey 10 and m_ItemSpace 60, digit 9 sits at 540
            // and the next click slides the column back to 0. LockOpen waits for this tween to
            // finish.
            for (int i = 0; i < m_Key.Length; i++)
            {
                if(m_MyKey[i] != m_Key[i])return;
            }
            tweener.OnComplete(LockOpen);
        }
    }
}
