/*
 * Runs mission one. On Start it chains three guide prompts, each opened from the previous prompt's
 * click callback. Btn_Radio plays the completion sequence, blocks touch and calls Succ after six
 * seconds. Succ opens the result, records a collectible and saves the finish flag if it is not
 * already set.
 */
using UnityEngine;
using DG.Tweening;

namespace BRAVOLIO
{
    /// <summary>
    /// 第一关  避开偶像(或者被偶像躲开)
    /// </summary>
    public class Mission1 : MissionBase
    {
        public MissComplete MissComplete;

        void Start()
        {
            Guide01();
        }
        /// <summary>
        /// 引导步骤1
        /// </summary>
        private void Guide01()
        {

            UIRoot.Instance.m_Guide.InitClick(new Vector2(50, -15), 50, "Guide01", () =>
            {
                Guide02();
            }, 0, LanguageManager.Instance.GetText("180"));
        }
        /// <summary>
        /// 引导步骤2
        /// </summary>
        private void Guide02()
        {
            UIRoot.Instance.m_Guide.InitClick(new Vector2(50, -100), 50, "Guide02", () =>
            {
                Guide03();
            }, 0, LanguageManager.Instance.GetText("180"));
        }
        /// <summary>
        /// 引导步骤3
        /// </summary>
        private void Guide03()
        {
            Window_Bag window_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            // The prompt's y is the bag background's local y plus its rect height minus 60, which
            // keeps it near that panel's top edge. The click callback is empty, so the guide chain
            // ends here.
            UIRoot.Instance.m_Guide.InitClick(new Vector2(20, window_Bag.BagBg.localPosition.y + window_Bag.BagBg.rect.height - 60), 40, "Guide03", () =>
            {
            }, 0, LanguageManager.Instance.GetText("181"));
        }

        public void Btn_Radio()
        {
            MissComplete.Complete();
            ScreenTouch(true);
            CoroutineManager.Instance.DelayStart(6, () =>
             {
                 Succ();
             });
        }

        public override void Succ()
        {
            base.Succ();
            Window_Result.Succ();
            AddStartCollect(1, 1);
            //设置每关通关标记
            if (!GameDataManager.GetSetttingData("Mission1Finsh", false))
            {
                GameDataManager.SaveSetting("Mission1Finsh", "1");
            }
        }
    }
}
