/*
 * Picture-cycling lock. Each trigger shows the sprite at its index in m_Sprites, and a click
 * advances that index modulo the sprite count. The lock opens when all indices equal m_Key, and
 * LockReset puts every trigger back on the first sprite.
 */
using DG.Tweening;
using UnityEngine;
using Image = UnityEngine.UI.Image;

namespace BRAVOLIO
{
    //轮转图片的解锁弹窗
    public class LockSpriteBase : LockBase
    {
        public Sprite[] m_Sprites;          //路径的图片
        public int[] m_Key;                 //正确的路径
        public int[] m_MyKey;               //玩家当前操作的路径

        public override void Init(string[] itemName)
        {
            base.Init(itemName);
            // An m_MyKey set in the inspector keeps its starting sprites; an empty one starts
            // every trigger at sprite 0.
            if (m_MyKey == null || m_MyKey.Length <= 0)
            {
                m_MyKey = new int[m_Key.Length];
            }
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_Triggers[i].sprite = m_Sprites[m_MyKey[i]];
            }
        }
        
        /// <summary>
        /// Example: with three sprites, repeated clicks move a trigger through indices 1, 2, 0.
        /// </summary>
        public override void Btn_TriggerClick(int index)
        {
            //计算出当前路径索引
            m_MyKey[index] = ++m_MyKey[index] % m_Sprites.Length;
            //切换精灵为对应路径
            m_Triggers[index].sprite = m_Sprites[m_MyKey[index]];
            //如果所有路径都是正确路径则开锁
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                if(m_MyKey[i] != m_Key[i])return;
            }
            
            LockOpen();
        }
        
        public void LockReset()
        {
            // Resets the indices and sprites only; it does not check for a solved state.
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_MyKey[i] = 0;
                //切换精灵为对应路径
                m_Triggers[i].sprite = m_Sprites[m_MyKey[i]];
            }
        }
    }
}
