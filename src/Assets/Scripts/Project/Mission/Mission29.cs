/*
 * Runs a scene where inventory items are applied to on-screen targets, and each use either moves
 * the puzzle forward or starts one of three failure animations. Using M27LuoSiDao on the
 * RepairItem slots gives two bag items, M29YiZi and M29LuDeng. Those two, plus two other items,
 * are placed on the console, and Judge starts the success sequence once all four console pieces
 * are active. The BigMom, light and radio buttons can fail the mission through DoFail, which plays
 * a timed animation, schedules the result window and records a collection entry. Panel changes are
 * hidden behind Mask fades, and ScreenTouch(true) blocks input while tweens run.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BRAVOLIO
{
    public class Mission29 : MissionBase
    {
        public Image Panel1;
        public Image Panel2;
        public Image[] Daves;
        public Image[] DavesFly;
        public Image[] DavesPoo;
        public Image BigMom;
        public Person BigMomRun;
        public Person BigMomBeAttack;
        public Person BigMomBadStomach;
        public Image Mask;
        public Image[] BigMomElectricity;
        public Image Light;
        public Image[] Console;
        public Image[] RepairItem;
        public Image Repair;
        public MissComplete missComplete;

        /// <summary>
        /// Counts finished repair callbacks from both Btn_RepairItem branches. Once it exceeds 1,
        /// after the second reward, the mission records "PickAll" and removes M27LuoSiDao from the
        /// bag. It counts callbacks, not distinct indices.
        /// </summary>
        private int click = 0;

        void Start()
        {
            // Infinite yoyo loop: alpha falls to 0 over 0.75 s and returns over 0.75 s, giving a
            // 1.5 s flicker cycle.
            Light.DOFade(0, 0.75f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);//灯光闪烁
        }

        #region Btn

        /// <summary>
        /// Acts only while M27LuoSiDao is the selected bag item, and only for index 1 or 2. The
        /// item is deselected and touches are blocked first, so another click cannot start an
        /// overlapping animation.
        /// </summary>
        public void Btn_RepairItem(int index)
        {
            if (Bag.IsSelect("M27LuoSiDao"))
            {
                Bag.UnSelect();
                ScreenTouch(true);
                if (index == 1)
                {
                    Repair.rectTransform.localPosition = new Vector2(-211, -21);
                    Repair.Visiable();
                    // Four yoyo loops of 0.3 s turn the tool to 80 degrees and back twice, so the
                    // reward arrives after 1.2 s.
                    Repair.rectTransform.DOLocalRotate(new Vector3(0, 0, 80), 0.3f).SetEase(Ease.Linear).SetLoops(4, LoopType.Yoyo).OnComplete(() =>
                    {
                        Repair.InVisiable();
                        ScreenTouch(false);
                        Bag.PopAddItem("M29YiZi");
                        GameDataManager.SetOperation("GetM29YiZi");
                        // The index 1 reward clears the first three slots; index 2 clears only
                        // slot 3.
                        RepairItem[0].Hide();
                        RepairItem[1].Hide();
                        RepairItem[2].Hide();
                        click += 1;
                        if (click > 1)
                        {
                            GameDataManager.SetOperation("PickAll");
                            Bag.DeleteItem("M27LuoSiDao");
                        }
                    });
                }
                else if (index == 2)
                {
                    // Same sequence as index 1, placed 49 px further left, rewarding M29LuDeng
                    // instead.
                    Repair.rectTransform.localPosition = new Vector2(-260, -21);
                    Repair.Visiable();
                    Repair.rectTransform.DOLocalRotate(new Vector3(0, 0, 80), 0.3f).SetEase(Ease.Linear).SetLoops(4, LoopType.Yoyo).OnComplete(() =>
                    {
                        Repair.InVisiable();
                        ScreenTouch(false);
                        Bag.PopAddItem("M29LuDeng");
                        GameDataManager.SetOperation("GetM29LuDeng");
                        RepairItem[3].Hide();
                        click += 1;
                        if (click > 1)
                        {
                            GameDataManager.SetOperation("PickAll");
                            Bag.DeleteItem("M27LuoSiDao");
                        }
                    });
                }
            }
        }

        public void Btn_Light()
        {
            // Clicking the light fails the mission through the electricity branch of DoFail.
            DoFail("Electricity");
        }

        public void Btn_Rideo()
        {
            DoFail("DoveAttack");
        }

        public void Btn_Panel2Rideo()
        {
        }

        /// <summary>
        /// Each accepted item is used and turns on its own console piece (LanSeGuangGaoPai→1,
        /// LanSeChangTiao→2, LuDeng→3, YiZi→4); Judge then checks for completion. The items can be
        /// placed in any order.
        /// </summary>
        public void Btn_Console()
        {
            if (Bag.IsSelect("M29LanSeGuangGaoPai"))
            {
                Bag.UseItem();
                Console[1].SetActive(true);
                Judge();
            }
            else if (Bag.IsSelect("M29LuDeng"))
            {
                Bag.UseItem();
                Console[3].SetActive(true);
                Judge();
            }
            else if (Bag.IsSelect("M29YiZi"))
            {
                Bag.UseItem();
                Console[4].SetActive(true);
                Judge();
            }
            else if (Bag.IsSelect("M29LanSeChangTiao"))
            {
                Bag.UseItem();
                Console[2].SetActive(true);
                Judge();
            }
            else
            {
                // With no accepted item selected, the first click hides the flickering Light and
                // records CloseElectricity. Later clicks do nothing, because the flag is checked
                // first.
                if (!GameDataManager.GetOperation("CloseElectricity"))
                {
                    Light.SetActive(false);
                    GameDataManager.SetOperation("CloseElectricity");
                }
            }
        }

        /// <summary>
        /// M15HongYaoWan fails the mission. M15LanYaoWan only switches panels: Mask fades in over 1
        /// s, the panels swap behind it, Mask fades out over 1 s, then input is released. Succ is
        /// not called here.
        /// </summary>
        public void Btn_BigMom()
        {
            if (Bag.IsSelect("M15HongYaoWan"))
            {
                Bag.UseItem();
                DoFail("BadStomach");
            }
            else if (Bag.IsSelect("M15LanYaoWan"))
            {
                Bag.UseItem();
                ScreenTouch(true);
                Mask.DOFade(1, 1f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    Panel1.SetActive(false);
                    Panel2.SetActive(true);
                    Mask.DOFade(0, 1f).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        ScreenTouch(false);
                    });
                });
            }
        }

        #endregion Btn

        #region AnimFunc

        /// <summary>
        /// isActiveAndEnabled needs the GameObject active in the hierarchy and the Image enabled.
        /// For example, with pieces 3 and 4 placed but piece 1 missing, nothing happens until the
        /// remaining pieces are in.
        /// </summary>
        private void Judge()
        {
            if (Console[1].isActiveAndEnabled && Console[2].isActiveAndEnabled &&
                Console[3].isActiveAndEnabled && Console[4].isActiveAndEnabled)
            {
                Through();
            }
        }

        /// <summary>
        /// Input stays blocked from here on. Timeline: 1 s delay, 1 s fade in, panel swap, 1 s fade
        /// out, then Succ at about 3 s, whose result window opens 6 s later.
        /// </summary>
        private void Through()
        {
            ScreenTouch(true);
            BigMom.SetActive(false);
            Console[5].SetActive(true);
            Console[6].SetActive(true);
            Console[7].SetActive(true);
            Console[8].SetActive(true);
            Console[8].Show();
            DelayStart(1f, () =>
            {
                Mask.DOFade(1, 1f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    Panel1.SetActive(false);
                    Panel2.SetActive(true);
                    Mask.DOFade(0, 1f).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        Succ();
                    });
                });
            });
        }

        #endregion AnimFunc

        /// <summary>
        /// Calls the base handler first, then plays the matching animation. Unknown names get only
        /// the base behaviour.
        /// </summary>
        public override void DoFail(string operationName)
        {
            base.DoFail(operationName);
            if (operationName == "DoveAttack")
            {
                BigMom.SetActive(false);
                BigMomRun.SetActive(true);
                // DoveAttack timeline: the run lasts 0.5 s; then the Daves are hidden, the pain
                // sound plays and the attacked sprite moves for 1.5 s, ending near 2 s. The result
                // window at 3 s opens after the motion.
                BigMomRun.DoRun(new Vector2(20, -14), 0.5f, () =>
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_BigmomPain);
                    for (int i = 0; i < Daves.Length; i++)
                    {
                        Daves[i].SetActive(false);
                    }
                    BigMomRun.SetActive(false);
                    BigMomBeAttack.gameObject.SetActive(true);
                    BigMomBeAttack.DoRun(new Vector2(-550, -48), 1.5f, () =>
                    {
                    });
                });
                DelayStart(3, () =>
                {
                    Window_Result.Fail(27);
                });
                // Each branch passes 15 with its own second argument (1, 2, 3), so each failure
                // type is recorded separately.
                AddStartCollect(15, 1);
            }
            else if (operationName == "Electricity")
            {
                BigMom.SetActive(false);
                BigMomElectricity[0].SetActive(true);
                // Electricity: frames swap at 0.8 s, and the result window follows at 2 s.
                DelayStart(0.8f, () =>
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_BigmomPain);
                    BigMomElectricity[0].SetActive(false);
                    BigMomElectricity[1].SetActive(true);
                });
                DelayStart(2, () =>
                {
                    Window_Result.Fail(26);
                });
                AddStartCollect(15, 2);
            }
            else if (operationName == "BadStomach")
            {
                BigMom.SetActive(false);
                BigMomBadStomach.SetActive(true);
                SoundManager.Instance.PlayEffect(SoundName.effect_BigmomPain);
                // BadStomach: the 0.5 s run ends well before the result window at 1.5 s.
                BigMomBadStomach.DoRun(new Vector2(450, -14), 0.5f);
                DelayStart(1.5f, () =>
                {
                    Window_Result.Fail(56);
                });
                AddStartCollect(15, 3);
            }
        }

        public override void Succ()
        {
            base.Succ();
            // The completion effect starts at once; the result window waits 6 s so it can play.
            missComplete.Complete();
            DelayStart(6, () =>
            {
                Window_Result.Succ();
            });
        }
    }
}
