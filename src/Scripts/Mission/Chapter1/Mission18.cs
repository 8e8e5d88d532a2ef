/*
 * Drives level 18, where the ride succeeds only once the doves have been sent away. Using
 * M18ShiTou on the doves shows FeatherFall and then PickFeather. Using M18YuMao and M18LuWei on
 * Tony turns them into M18YuMaoYiFu and M18MaoZi. Placing both of those on the cross records the
 * DavesFly operation, which Btn_Rideo reads to choose between Succ and the DoveAttack failure.
 * Using M18JianDao on Tony leads to the BigMomBald failure. Dove visuals swap between the Daves
 * and DavesFly arrays, matched by index.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace BRAVOLIO
{
    /// <summary>
    /// 关卡第18关
    /// </summary>
    public class Mission18 : MissionBase
    {
        public Image FeatherFall;
        public Image PickFeather;
        public Image BigMom;
        public Image BigMomThrow;
        public RectTransform BigMomThrowLeg;
        public RectTransform ThrowStone;
        public Person BigMomRun;
        public Image BigMomBeAttack;
        public Image Chair;
        public Image FlyHair;
        public Image BigMomCutHead;
        public Image BigMomBald;
        public Image Tony;
        public Image TonyCut;
        public Image TonyMake;
        public Image[] Daves;
        public Image[] DavesFly;
        public Image[] DavesGarbage;
        public Image[] CrossItem;
        public MissComplete missComplete;


        /// <summary>
        /// The outcome rests only on the DavesFly operation, which only Btn_Cross records. Without
        /// it every tap fails.
        /// </summary>
        public void Btn_Rideo()
        {
            if (GameDataManager.GetOperation("DavesFly"))
            {
                Succ();
            }
            else
            {
                DoFail("DoveAttack");
            }
        }

        /// <summary>
        /// The M18YuMao and M18LuWei branches share one 0.5 s TonyMake swap and differ only in the
        /// item granted at its end. The selected item is consumed at the tap, before the delay.
        /// </summary>
        public void Btn_Tony()
        {
            if (Bag.IsSelect("M18JianDao"))
            {
                Bag.UseItem();
                DoFail("BigMomBald");
            }
            else if (Bag.IsSelect("M18YuMao"))
            {
                Bag.UseItem();
                Tony.SetActive(false);
                TonyMake.SetActive(true);
                ScreenTouch(true);
                DelayStart(0.5f, () =>
                {
                    ScreenTouch(false);
                    Tony.SetActive(true);
                    TonyMake.SetActive(false);
                    Bag.GetItem("M18YuMaoYiFu", true);
                });
            }
            else if (Bag.IsSelect("M18LuWei"))
            {
                Bag.UseItem();
                Tony.SetActive(false);
                TonyMake.SetActive(true);
                ScreenTouch(true);
                DelayStart(0.5f, () =>
                {
                    ScreenTouch(false);
                    Tony.SetActive(true);
                    TonyMake.SetActive(false);
                    Bag.GetItem("M18MaoZi", true);
                });
            }
        }

        /// <summary>
        /// Each item fills its own CrossItem slot, and whichever arrives second starts the flight,
        /// so the order does not matter. isActiveAndEnabled is read just after SetActive(true), so
        /// it also needs the slot's parents active and the Image enabled.
        /// </summary>
        public void Btn_Cross()
        {
            if (Bag.IsSelect("M18MaoZi"))
            {
                Bag.UseItem();
                CrossItem[0].SetActive(true);
                if (CrossItem[0].isActiveAndEnabled && CrossItem[1].isActiveAndEnabled)
                {
                    // DavesFly is recorded before any animation, so Btn_Rideo's outcome is fixed
                    // from here on. The two branches repeat the same steps.
                    GameDataManager.SetOperation("DavesFly");
                    ScreenTouch(true);

                    for (int i = 0; i < Daves.Length; i++)
                    {
                        Daves[i].SetActive(false);
                    }
                    // The loop is bounded by Daves.Length but indexes DavesFly, and the tweens
                    // below use DavesFly[0] to [2]. DavesFly therefore needs at least three
                    // entries and no fewer than Daves.
                    for (int i = 0; i < Daves.Length; i++)
                    {
                        DavesFly[i].SetActive(true);
                    }

                    // The three doves fly for 1 s to fixed points up and out to each side.
                    // ScreenTouch(false) returns at 0.5 s, halfway through.
                    DavesFly[0].rectTransform.DOAnchorPos(new Vector2(-500, 400), 1).SetEase(Ease.Linear);
                    DavesFly[1].rectTransform.DOAnchorPos(new Vector2(500, 400), 1).SetEase(Ease.Linear);
                    DavesFly[2].rectTransform.DOAnchorPos(new Vector2(550, 450), 1).SetEase(Ease.Linear);
                    DelayStart(0.5f, () =>
                    {
                        ScreenTouch(false);
                    });
                }
            }
            else if (Bag.IsSelect("M18YuMaoYiFu"))
            {
                Bag.UseItem();
                CrossItem[1].SetActive(true);
                if (CrossItem[0].isActiveAndEnabled && CrossItem[1].isActiveAndEnabled)
                {
                    GameDataManager.SetOperation("DavesFly");
                    ScreenTouch(true);

                    for (int i = 0; i < Daves.Length; i++)
                    {
                        Daves[i].SetActive(false);
                    }
                    for (int i = 0; i < Daves.Length; i++)
                    {
                        DavesFly[i].SetActive(true);
                    }

                    DavesFly[0].rectTransform.DOAnchorPos(new Vector2(-500, 400), 1).SetEase(Ease.Linear);
                    DavesFly[1].rectTransform.DOAnchorPos(new Vector2(500, 400), 1).SetEase(Ease.Linear);
                    DavesFly[2].rectTransform.DOAnchorPos(new Vector2(550, 450), 1).SetEase(Ease.Linear);
                    DelayStart(0.5f, () =>
                    {
                        ScreenTouch(false);
                    });
                }
            }
        }

        /// <summary>
        /// Only M18ShiTou reacts. Each step waits for the last: the leg rotates in 0.4 s, then
        /// ThrowStone travels to (-109, 208) in 0.4 s and is hidden, then the doves scatter and
        /// FeatherFall plays for 1 s. PickFeather and ScreenTouch(false) therefore arrive 1.8 s
        /// after the tap. No operation is recorded, so the doves go back to Daves and Btn_Rideo
        /// still fails.
        /// </summary>
        public void Btn_Dove(int index)
        {
            if (Bag.IsSelect("M18ShiTou"))
            {
                Bag.UseItem();
                ScreenTouch(true);
                BigMomThrow.SetActive(true);

                BigMomThrowLeg.DOLocalRotate(new Vector2(0, 0), 0.4f, RotateMode.Fast).SetEase(Ease.Linear).OnComplete(() =>
                {
                    ThrowStone.DOAnchorPos(new Vector2(-109, 208), 0.4f, false).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        ThrowStone.gameObject.SetActive(false);
                        for (int i = 0; i < Daves.Length; i++)
                        {
                            Daves[i].SetActive(false);
                        }
                        for (int i = 0; i < Daves.Length; i++)
                        {
                            DavesFly[i].SetActive(true);
                        }
                        FeatherFall.SetActive(true);

                        DelayStart(1, () =>
                        {
                            for (int i = 0; i < Daves.Length; i++)
                            {
                                Daves[i].SetActive(true);
                            }
                            for (int i = 0; i < Daves.Length; i++)
                            {
                                DavesFly[i].SetActive(false);
                            }
                            FeatherFall.SetActive(false);
                            PickFeather.SetActive(true);
                            ScreenTouch(false);
                            BigMomThrow.SetActive(false);
                        });
                    });
                });
            }
        }

        /// <summary>
        /// The haircut DelayStart calls sit inside the walk's OnComplete, so they count from the
        /// end of the 0.5 s walk to x = 157. The cut shows at 1.0 s and the bald image at 1.8 s
        /// after the call, while Fail(33) at 3 s counts from the call itself.
        /// </summary>
        public override void DoFail(string operationName)
        {
            base.DoFail(operationName);

            if (operationName == "BigMomBald")
            {
                BigMom.rectTransform.DOAnchorPos(new Vector2(157, BigMom.rectTransform.anchoredPosition.y), 0.5f, false).SetEase(Ease.Linear).OnComplete(() =>
                {
                    DelayStart(0.5f, () =>
                    {
                        BigMom.SetActive(false);
                        Chair.SetActive(true);
                        BigMomCutHead.SetActive(true);
                        FlyHair.SetActive(true);
                        Tony.SetActive(false);
                        TonyCut.SetActive(true);
                    });

                    DelayStart(1.3f, () =>
                    {
                        SoundManager.Instance.PlayEffect(SoundName.effect_BigmomPain);
                        BigMomCutHead.SetActive(false);
                        FlyHair.SetActive(false);
                        BigMomBald.SetActive(true);
                        Tony.SetActive(true);
                        TonyCut.SetActive(false);
                    });
                }
                );

                DelayStart(3, () =>
                {
                    Window_Result.Fail(33);
                });

                AddStartCollect(18, 1);
            }
            else if (operationName == "DoveAttack")
            {
                // Three timers run from the call. Doves and DavesGarbage start moving at 0.5 s,
                // BigMomRun reaches x = 75 at 0.8 s and swaps to BigMomBeAttack, and Fail(57)
                // opens at 4 s.
                BigMom.SetActive(false);
                BigMomRun.SetActive(true);

                DelayStart(0.5f, () =>
                {
                    for (int i = 0; i < Daves.Length; i++)
                    {
                        Daves[i].SetActive(false);
                    }
                    for (int i = 0; i < DavesFly.Length; i++)
                    {
                        DavesFly[i].SetActive(true);
                    }
                    for (int i = 0; i < DavesGarbage.Length; i++)
                    {
                        DavesGarbage[i].SetActive(true);
                    }
                    DavesFly[0].rectTransform.DOAnchorPos(new Vector2(-500, 400), 1).SetEase(Ease.Linear);
                    DavesFly[1].rectTransform.DOAnchorPos(new Vector2(500, 400), 1).SetEase(Ease.Linear);
                    DavesFly[2].rectTransform.DOAnchorPos(new Vector2(550, 450), 1).SetEase(Ease.Linear);
                    // Garbage keeps its x and drops in y: [0] and [1] to -95 over 1 s, [2] to 30
                    // over 0.5 s. Item [2] is still falling when the run's completion handler
                    // hides it at 0.8 s.
                    DavesGarbage[0].rectTransform.DOAnchorPos(new Vector2(DavesGarbage[0].rectTransform.anchoredPosition.x, -95), 1).SetEase(Ease.Linear);
                    DavesGarbage[1].rectTransform.DOAnchorPos(new Vector2(DavesGarbage[1].rectTransform.anchoredPosition.x, -95), 1).SetEase(Ease.Linear);
                    DavesGarbage[2].rectTransform.DOAnchorPos(new Vector2(DavesGarbage[2].rectTransform.anchoredPosition.x, 30), 0.5f).SetEase(Ease.Linear);
                });

                BigMomRun.DoRun(new Vector2(75, BigMomRun.GetComponent<RectTransform>().anchoredPosition.y), 0.8f, () =>
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_BigmomPain);
                    DavesGarbage[2].SetActive(false);
                    BigMomRun.SetActive(false);
                    BigMomBeAttack.SetActive(true);
                });

                DelayStart(4, () =>
                {
                    Window_Result.Fail(57);
                });

                AddStartCollect(18, 2);
            }
        }

        /// <summary>
        /// The result window opens 6 s after missComplete.Complete is called.
        /// </summary>
        public override void Succ()
        {
            base.Succ();
            missComplete.Complete();

            DelayStart(6, () =>
            {
                Window_Result.Succ();
            });
        }
    }
}
