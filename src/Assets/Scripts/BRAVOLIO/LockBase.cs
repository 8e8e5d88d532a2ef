/*
 * Abstract base for puzzle pop-ups that unlock once solved. Init gives every trigger image a
 * Button whose click calls Btn_TriggerClick with that trigger's index, and subclasses override
 * that method to track the player's input. When a subclass judges the puzzle solved it calls
 * LockOpen. LockOpen swaps bag items, switches the visibility and raycast state of the listed
 * images, runs the configured events, plays sounds, records m_OperationName and may close the
 * pop-up.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace BRAVOLIO
{
    //解锁弹窗的基础类
    public abstract class LockBase : BagPopBase
    {
        public string m_OperationName;          //解锁后记录的操作名称
        public bool m_CompleteClose;            //是否解锁完成关闭弹窗
        public string[] m_DeleteItemNames;      //使用后删除的道具名称
        public string[] m_GetItemNames;         //使用后获得的道具名称
        public int m_Step = 1;                  //解锁得分

        public Image[] m_Triggers;              //操作触发器
        public Image[] m_RayCast;               //那些按钮可用
        public Image[] m_InRayCast;             //那些按钮屏蔽
        public Image[] m_Visiable;              //那些按钮可见
        public Image[] m_InVisiable;            //那些按钮屏蔽

        public UnityEvent[] UseEvents;          //使用后执行的方法

        internal bool m_LockOpend;              //解锁是否已经打开
        
        public string m_OpenSound;

        public override void Init(string[] itemName)
        {
            base.Init(itemName);

            //初始化点击按钮的方法
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                // Copied into a local so each listener keeps its own index instead of sharing the
                // loop variable.
                int index = i;
                Button btn = m_Triggers[index].gameObject.GetComponent<Button>();
                // Reuses a Button already on the trigger and adds one only when none exists.
                if(btn == null) btn = m_Triggers[index].gameObject.AddComponent<Button>();
                btn.onClick.AddListener(()=>Btn_TriggerClick(index));
            }
        }
        
        //可以主动调用使弹窗解锁
        public virtual void LockOpen()
        {
            //先获取背包Ui的实例
            Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            
            //获取所有要删除的道具的实例，并清掉他们
            for (int i = 0; i < m_DeleteItemNames.Length; i++)
            {
                 bag.DeleteItem(m_DeleteItemNames[i]);
            }
            
            //获取所以要获得道具的实例，并添加到背包中
            for (int i = 0; i < m_GetItemNames.Length; i++)
            {
                bag.GetItem(GameDataManager.GetItemInfo(m_GetItemNames[i]), true);
            }
            
            //设置背包按钮，又可见，可点，使物体不可见，不可点
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                 // Triggers stop receiving clicks here, so a solved puzzle takes no more input.
                 m_Triggers[i].raycastTarget = false;
            }
            for (int i = 0; i < m_Visiable.Length; i++)
            {
                m_Visiable[i].Visiable();
            }
            for (int i = 0; i < m_InVisiable.Length; i++)
            {
                m_InVisiable[i].InVisiable();
            }
            for (int i = 0; i < m_RayCast.Length; i++)
            {
                m_RayCast[i].raycastTarget = true;
            }
            for (int i = 0; i < m_InRayCast.Length; i++)
            {
                m_InRayCast[i].raycastTarget = false;
            }

            //循环使用后执行的方法
            for (int i = 0; i < UseEvents.Length; i++)
            {
                UseEvents[i].Invoke();
            }

            //播放不同的结束时ui音效
            if (m_DeleteItemNames.Length > 0)
            {
                // Both sounds play when the lock both removes and gives items; neither plays when
                // both lists are empty.
                SoundManager.Instance.PlayEffect(SoundName.common_use);
            }

            if (m_GetItemNames.Length > 0)
            {
                SoundManager.Instance.PlayEffect(SoundName.common_pickup);
            }
            
            //记录解锁是否已打开为是
            m_LockOpend = true;
            
            //设置操作记录
            GameDataManager.SetOperation(m_OperationName);

            //只有true时才关闭弹窗
            if (m_CompleteClose)
            {
                //关闭窗口
                MissionManager.Instance.ClosePop();
            }
            
            // Runs after the pop-up may already have been closed; a null or empty name plays
            // nothing.
            if(!string.IsNullOrEmpty(m_OpenSound)) SoundManager.Instance.PlayEffect(m_OpenSound);
        }

        /// <summary>
        /// Does nothing here; subclasses put their input handling in it.
        /// </summary>
        public virtual void Btn_TriggerClick(int index){}
    }
}
