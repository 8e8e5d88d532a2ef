/*
 * Runs one mission scene in which button handlers check which bag item is selected, use it up, and
 * then either advance the scene or call DoFail with an operation name. Giving M15LanYaoWan to
 * BigMom fades Mask in, swaps Panel1 for Panel2 while the screen is covered, and fades back out.
 * Panel2's button then leads to Succ. DoFail maps each operation name to its own failure
 * animation, shows a numbered fail window after a delay, and calls AddStartCollect(30, n) with an
 * n that differs for each branch.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BRAVOLIO
{
    public class Mission15 : MissionBase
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
        public Image BigMomSpeechless;

        public Image KeanuSit;
        public Image KeanuSign;
        public Image KeanuMedication;

        public Image Mask;

        public MissComplete missComplete;

        //雄鸽攻击按钮
        public void Btn_Dove(int index)
        {
            // Only these two items react, and both use the item up before failing. With nothing or
            // any other item selected, the tap does nothing.
            if (Bag.IsSelect("M15HongYaoWan"))
            {
                Bag.UseItem();
                DoFail("DavesFail");
            }
            else if (Bag.IsSelect("M15QianBi"))
            {
                Bag.UseItem();
                DoFail("DavesFail");
            }
        }

        //按钮：德鸽攻击页面1----跑向大肠
        public void Btn_Rideo()
        {
            DoFail("DoveAttack");
        }

        //按钮：德鸽攻击页面2
        public void Btn_Panel2Rideo()
        {
            Succ();
        }

        //基努·里维斯按钮
        public void Btn_Keanu()
        {
            // The operation is recorded before the images change: KeanuSit is swapped for
            // KeanuSign, and 0.8 seconds later KeanuSign is swapped for KeanuMedication.
            if (Bag.IsSelect("M15HaiBao"))
            {
                GameDataManager.SetOperation("SetM15HaiBao");
                Bag.UseItem();
                KeanuSit.SetActive(false);
                KeanuSign.SetActive(true);
                DelayStart(0.8f, () =>
                 {
                     KeanuSign.SetActive(false);
                     KeanuMedication.SetActive(true);

                 }
                );
            }
        }

        //按钮：大肠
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
                // Input stays blocked for the full 2 seconds: 1 second of fade-in plus 1 second of
                // fade-out. Only the inner OnComplete releases it.
                ScreenTouch(true);
                Mask.DOFade(1f, 1f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    // The panels switch at the midpoint, while Mask is fully opaque, so the swap
                    // is never seen.
                    Panel1.SetActive(false);
                    Panel2.SetActive(true);
                    Mask.DOFade(0f, 1f).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        ScreenTouch(false);
                    });
                });
            }
        }

        public override void DoFail(string operationName)
        {
            base.DoFail(operationName);
            if (operationName == "DoveAttack")
            {
                // BigMomRun runs for 0.5 seconds, then the doves are hidden and BigMomBeAttack
                // runs for 1.5 seconds. That chain ends at 2 seconds, one second before the fail
                // window.
                BigMom.SetActive(false);
                BigMomRun.SetActive(true);
                BigMomRun.DoRun(new Vector2(20f, -100f), 0.5f, () =>
                {
                    for (int i = 0; i < Daves.Length; i++)
                    {
                        Daves[i].SetActive(false);
                    }
                    BigMomRun.SetActive(false);
                    BigMomBeAttack.SetActive(true);
                    SoundManager.Instance.PlayEffect(SoundName.effect_BigmomPain);
                    BigMomBeAttack.DoRun(new Vector2(-550f, -100f), 1.5f);
                });

                DelayStart(3f, () =>
                {
                    Window_Result.Fail(27);
                });
                // The second argument is 1, 2 or 3, depending on which of the three failure
                // branches ran.
                AddStartCollect(30, 1);
            }
            else if (operationName == "BadStomach")
            {
                BigMom.SetActive(false);
                BigMomBadStomach.SetActive(true);
                SoundManager.Instance.PlayEffect(SoundName.effect_BigmomPain);
                BigMomBadStomach.DoRun(new Vector2(450f, -100f), 0.5f);
                DelayStart(1.5f, () =>
                {
                    Window_Result.Fail(56);
                });
                AddStartCollect(30, 2);
            }
            else if (operationName == "DavesFail")
            {
                // The three loops all run to Daves.Length, so DavesFly and DavesPoo need at least
                // as many entries as Daves. The tweens below also index DavesFly 0 to 3, so it
                // needs at least four entries.
                for (int i = 0; i < Daves.Length; i++)
                {
                    Daves[i].SetActive(false);
                }
                for (int i = 0; i < Daves.Length; i++)
                {
                    DavesFly[i].SetActive(true);
                }
                for (int i = 0; i < Daves.Length; i++)
                {
                    DavesPoo[i].SetActive(true);
                }
                DavesFly[0].rectTransform.DOAnchorPos(new Vector2(-555, 30), 1f).SetEase(Ease.Linear);
                DavesFly[1].rectTransform.DOAnchorPos(new Vector2(-420, 350), 1f).SetEase(Ease.Linear);
                DavesFly[2].rectTransform.DOAnchorPos(new Vector2(400, 320), 1f).SetEase(Ease.Linear);
                DavesFly[3].rectTransform.DOAnchorPos(new Vector2(480, 85), 1f).SetEase(Ease.Linear);
                // This fires at 0.8 seconds, just before the 1-second flights end. The fail window
                // follows at 1.5 seconds.
                DelayStart(0.8f, () =>
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_BigmomHelpless);
                    BigMom.SetActive(false);
                    BigMomSpeechless.SetActive(true);
                });
                DelayStart(1.5f, () =>
                {
                    Window_Result.Fail(55);
                });
                AddStartCollect(30, 3);
            }
        }

        public override void Succ()
        {
            base.Succ();
            // Window_Result.PassAll is deferred by 6 seconds, leaving that time for
            // missComplete.Complete to play.
            missComplete.Complete();
            DelayStart(6f, () =>
            {
                Window_Result.PassAll();
            });
        }
    }
}
