/*
 * Tracks the level now open under the UI root, plus at most one panel and one pop-up. Opening a
 * level, panel or pop-up first closes the one tracked before it. Levels are created from the
 * prefab with the level's name. Bag pop-ups are children of the current level, found by item name
 * and initialised on their first opening. Init must run before Instance is used.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BRAVOLIO
{
    /// <summary>
    /// 关卡管理：当前关卡，以及它的面板和弹窗
    /// </summary>
    public class MissionManager
    {
        public static MissionManager Instance { get; private set; }

        public MissionBase m_MissionNow { get; private set; }

        /// <summary>
        /// Parent for created levels, set by Init.
        /// </summary>
        private Transform m_Root;
        private PanelBase m_PanelNow;
        private PopBase m_PopNow;
        /// <summary>
        /// Pop-ups already initialised; a pop-up gets Init only the first time OpenBagPop reaches
        /// it.
        /// </summary>
        private HashSet<PopBase> m_InitPops = new HashSet<PopBase>();

        public static void Init(Transform root)
        {
            Instance = new MissionManager();
            Instance.m_Root = root;
        }

        /// <summary>
        /// 关闭当前关卡，从同名预制体创建并打开关卡
        /// </summary>
        public void OpenMission(MissionName name)
        {
            CloseMissionNow();
            // Loads synchronously from the prefab bundle. The prefab's root must carry a
            // MissionBase, on which Init and Open are then called.
            GameObject go = Object.Instantiate(AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.gcwprefabs, name.ToString()), m_Root);
            go.name = name.ToString();
            m_MissionNow = go.GetComponent<MissionBase>();
            m_MissionNow.Init(name);
            m_MissionNow.Open();
        }

        public void CloseMissionNow()
        {
            if (m_MissionNow == null)
            {
                return;
            }
            m_MissionNow.Close();
            // Unity destroys the object at the end of the frame, so the old level still exists for
            // the rest of this frame.
            Object.Destroy(m_MissionNow.gameObject);
            m_MissionNow = null;
        }

        /// <summary>
        /// 关闭弹窗和面板，清除操作记录
        /// </summary>
        public void ClearAll()
        {
            ClosePop();
            ClosePanel();
            GameDataManager.ClearOperation();
        }

        public void OpenPanel(PanelBase panel)
        {
            ClosePanel();
            m_PanelNow = panel;
            panel.Init();
            panel.Open();
        }

        public void ClosePanel()
        {
            if (m_PanelNow != null)
            {
                m_PanelNow.Close();
            }
            m_PanelNow = null;
        }

        public void OpenPop(PopBase pop)
        {
            ClosePop();
            m_PopNow = pop;
            pop.Open();
        }

        public void ClosePop()
        {
            // The field is cleared before Close runs, so if Close leads back into ClosePop the
            // same pop-up is not closed twice.
            PopBase pop = m_PopNow;
            m_PopNow = null;
            if (pop != null)
            {
                pop.Close();
            }
        }

        /// <summary>
        /// 打开当前关卡里与背包道具同名的弹窗，第一次打开时初始化
        /// </summary>
        public void OpenBagPop(string itemName)
        {
            // Requires an open level with a direct child named exactly as the item and carrying a
            // BagPopBase; Transform.Find with a plain name searches direct children.
            BagPopBase pop = m_MissionNow.transform.Find(itemName).GetComponent<BagPopBase>();
            // HashSet.Add returns false for a pop-up seen before, so Init runs once per pop-up
            // object.
            if (m_InitPops.Add(pop))
            {
                pop.Init(itemName);
            }
            OpenPop(pop);
        }
    }
}
