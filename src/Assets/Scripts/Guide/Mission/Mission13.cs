/*
 * Runs a scene in which MotorBoy rides back and forth on a timer while the player uses bag items
 * on the ground, BigMom and the boys to choose an outcome. Update counts waitTime down and calls
 * RideMotorcycle whenever it drops below zero. The item handlers only set Failindex, which
 * RideMotorcycle reads when the current lap ends, or at once through RideIfStopped when riding has
 * already stopped. Progress goes through GameDataManager flags: the award outcome sets BoysAward,
 * which allows the police arrest, and the arrest sets ArrestSuccess so Btn_Rideo then calls Succ.
 * DoFail runs at most one failure branch, and each branch queues a delayed result window.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BRAVOLIO
{
    public class Mission13 : MissionBase
    {
        public RectTransform Crow;
        public RectTransform MotorBoy;
        public RectTransform MotorBoy2;
        public RectTransform[] MotorBoy2Faint;
        public RectTransform MotorBoyWheel;
        public RectTransform[] Boys;
        public Image[] RedBoys;
        public Image[] AwardBoys;
        public Image AwardBoysAngry;
        public Image BananaPeel;
        public RectTransform Police, PoliceHelpless, PoliceHold;
        public Image BigMom;
        public Image BigMomHelpless;
        public Image BigMomSurprise;
        public Image BigMomFaint;
        public Image BigMomEatBanana;
        public Image BigMomCallPolice;

        public Image[] Notes;
        public MissComplete missComplete;
        System.Action action;
        System.Action FailCallBack;

        /// <summary>
        /// Direction of the next lap: 1 rides to x = 570 at normal scale, 2 rides to x = -570
        /// mirrored. RideMotorcycle flips it after every lap.
        /// </summary>
        int Rotate = 1;
        /// <summary>
        /// Lap timer. A positive value counts down in Update, a negative value triggers
        /// RideMotorcycle, and exactly 0 means riding has stopped. The stopped state is only ever
        /// assigned as the literal 0.
        /// </summary>
        float waitTime;
        /// <summary>
        /// How many items Btn_Bags has handed out so far, from 0 to 3.
        /// </summary>
        int index;
        /// <summary>
        /// Pending outcome set by item use: 0 keeps riding, 1 leads to BananaPeel, 2 to AboutFrame,
        /// 3 to the jump, 4 to the award. It is only read inside RideMotorcycle.
        /// </summary>
        int Failindex;
        void Start()
        {
            NotesFly(Notes[0].rectTransform, 30, 60, 2);
            NotesFly(Notes[1].rectTransform, 25, 50, 3);
            NotesFly(Notes[2].rectTransform, 15, 40, 2);
            // Spins the wheel one degree every 0.02 s forever. Incremental loops add each step
            // onto the last rotation, so it keeps turning.
            MotorBoyWheel.DOLocalRotate(new Vector3(0, 0, 1), 0.02f, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Incremental);
            // The first lap starts half a second after the scene opens.
            waitTime = 0.5f;
        }
        void Update()
        {
            // When a tick takes waitTime past zero it becomes negative and fires RideMotorcycle.
            // That call resets waitTime to 3 or 2.5 for another lap, or to 0 to stop, so the check
            // cannot fire on two frames in a row.
            if (waitTime > 0)
            {
                waitTime -= Time.deltaTime;
            }
            if (waitTime < 0)
            {
                RideMotorcycle();
            }
        }
        public void Btn_Rideo()
        {
            // ArrestSuccess is set in Btn_BigMom as soon as the police are called, before the
            // arrest animation ends.
            if (GameDataManager.GetOperation("ArrestSuccess"))
            {
                Succ();
            }
            else
            {
                // After the award outcome the award boys are visible, so pressing here fails
                // instead of queuing a jump.
                if (AwardBoys[0].isActiveAndEnabled)
                {
                    DoFail("AwardAboutFrame");
                }
                else
                {
                    ScreenTouch(true);
                    // This only queues the jump. It plays when the current lap ends, so the notes
                    // appear first.
                    Failindex = 3;

                    for (int x = 0; x < Notes.Length; x++)
                    {
                        Notes[x].Show();
                    }
                }

            }
        }
        public void Btn_Ground()
        {
            if (Bag.IsSelect("M13XIangJiaoPi"))
            {
                Bag.UseItem(true);
                BananaPeel.SetActive(true);
                ScreenTouch(true);
                Failindex = 1;
                // If riding has stopped, nothing would call RideMotorcycle again, so the outcome
                // is applied immediately. Otherwise it waits for the lap to end.
                RideIfStopped();
            }
        }
        public void Btn_Bags()
        {
            // Each press hands out the next item in a fixed order: M13XiangJiao, then M13ShouJi,
            // then M13JiangPai. From the fourth press on nothing happens.
            if (index == 0)
            {
                Bag.GetItem(GameDataManager.GetItemInfo("M13XiangJiao"), true);
                index += 1;
            }
            else if (index == 1)
            {
                Bag.GetItem(GameDataManager.GetItemInfo("M13ShouJi"), true);
                index += 1;
            }
            else if (index == 2)
            {
                Bag.GetItem(GameDataManager.GetItemInfo("M13JiangPai"), true);
                index += 1;
            }
        }
        #region 道具碰撞检测
        public void Btn_BigMom()
        {
            if (Bag.IsSelect("M13XiangJiao"))//香蕉
            {
                Bag.UseItem(true);

                //大嘴巴吃香蕉
                UIRoot.Instance.m_LoadingBg.raycastTarget = true;
                // The loading background's raycast flag, raised just above, blocks input during
                // the 0.5 s swap. The delayed callback restores BigMom, puts M13XIangJiaoPi into
                // the bag and clears the flag.
                BigMom.SetActive(false);
                BigMomEatBanana.SetActive(true);
                CoroutineManager.Instance.DelayStart(0.5f, () =>
                {
                    BigMom.SetActive(true);
                    BigMomEatBanana.SetActive(false);
                    Bag.GetItem(GameDataManager.GetItemInfo("M13XIangJiaoPi"), true);
                    UIRoot.Instance.m_LoadingBg.raycastTarget = false;
                });//大嘴巴把碰撞的物品吃掉
            }
            else if (Bag.IsSelect("M13ShouJi"))//手机
            {
                Bag.UseItem(true);
                // The phone leads to the arrest only after the award outcome has set BoysAward.
                // Otherwise the call fails through PoliceHelpless.
                if (GameDataManager.GetOperation("BoysAward"))//打赏了男孩
                {
                    ScreenTouch(true);
                    BigMom.SetActive(false);
                    BigMomCallPolice.SetActive(true);//大嘴巴打电话

                    //警察过来了
                    Police.anchoredPosition = new Vector2(-425, 115);
                    // The police walk from x = -425 to -50 over 1 s. The 1.5 s callback then swaps
                    // in PoliceHold, hides the award boys and slides PoliceHold to x = -530.
                    Police.DOAnchorPos(new Vector2(-50, 115), 1f).SetEase(Ease.Linear);
                    DelayStart(1.5f, () =>
                    {
                        BigMom.SetActive(true);
                        BigMomCallPolice.SetActive(false);
                        ScreenTouch(false);
                        Police.gameObject.SetActive(false);
                        PoliceHold.gameObject.SetActive(true);
                        for (int i = 0; i < AwardBoys.Length; i++)
                        {
                            AwardBoys[i].SetActive(false);
                        }
                        //警察抓住男孩
                        PoliceHold.DOAnchorPos(new Vector2(-530, PoliceHold.anchoredPosition.y), 1f).SetEase(Ease.Linear);
                    });
                    // Set right away rather than in the callback, so Btn_Rideo can succeed while
                    // the arrest is still playing.
                    GameDataManager.SetOperation("ArrestSuccess");
                }
                else
                {
                    DoFail("PoliceHelpless");
                }
            }

        }
        public void Btn_Boy()
        {
            if (Bag.IsSelect("M13XIangJiaoPi"))//香蕉皮
            {
                Bag.UseItem(true);
                BananaPeel.SetActive(true);
                ScreenTouch(true);
                Failindex = 1;
                RideIfStopped();
            }
            else if (Bag.IsSelect("M13ShouJi"))//手机
            {
                Bag.UseItem(true);
                ScreenTouch(true);
                Failindex = 2;
                // Same immediate-or-next-lap rule as the peel, leading to the AboutFrame failure.
                RideIfStopped();
            }
            else if (Bag.IsSelect("M13JiangPai"))//奖牌
            {
                Bag.UseItem(true);
                GameDataManager.SetOperation("SetM13JiangPai");
                ScreenTouch(true);
                // Unlike the other cases this does not call RideIfStopped, so the award waits for
                // the current lap to finish.
                Failindex = 4;
            }
        }
        #endregion

        /// <summary>打赏后飞车已停，直接结算</summary>
        private void RideIfStopped()
        {
            // The exact comparison holds because stopping assigns the literal 0 rather than
            // counting down to it. While riding, waitTime is nonzero and the pending Failindex is
            // left for Update.
            if (waitTime == 0)
            {
                RideMotorcycle();
            }
        }

        /// <summary>骑摩托飞车</summary>
        void RideMotorcycle()
        {
            // Riding lap: waitTime = 3 gives a 2 s slide to the far edge followed by a 1 s pause
            // before the next lap.
            if (Failindex == 0)
            {
                waitTime = 3f;
                switch (this.Rotate)
                {
                    case 1:
                        MotorBoy.localScale = new Vector3(0.8f, 0.8f, 1);
                        MotorBoy.DOAnchorPos(new Vector2(570, MotorBoy.anchoredPosition.y), waitTime - 1f).SetEase(Ease.Linear);
                        Rotate = 2;
                        break;
                    case 2:
                        MotorBoy.localScale = new Vector3(-0.8f, 0.8f, 1);
                        MotorBoy.DOAnchorPos(new Vector2(-570, MotorBoy.anchoredPosition.y), waitTime - 1f).SetEase(Ease.Linear);
                        Rotate = 1;
                        break;
                }
                SoundManager.Instance.PlayEffect(SoundName.effect_Motor);
            }
            else
            {
                // Any nonzero Failindex stops the lap loop. Only the jump branch below sets the
                // timer again.
                waitTime = 0;
                //减速飞车（踩中香蕉皮或香蕉）
                if (Failindex == 1)
                {
                    DoFail("BananaPeel");
                }
                //急刹飞车（扔手机）
                else if (Failindex == 2)
                {
                    DoFail("AboutFrame");
                }
                //男孩飞车跳跃
                else if (Failindex == 3)
                {
                    // Jump lap: a 2.5 s timer with 1.5 s of movement made of three hops of height
                    // 60. DoFail("BoyJump") clears waitTime after 0.5 s, so this lap does not run
                    // a second time.
                    waitTime = 2.5f;
                    switch (this.Rotate)
                    {
                        case 1:
                            MotorBoy.localScale = new Vector3(0.8f, 0.8f, 1);
                            MotorBoy.DOJumpAnchorPos(new Vector2(570, MotorBoy.anchoredPosition.y), 60, 3, waitTime - 1f).SetEase(Ease.Linear);
                            Rotate = 2;
                            break;
                        case 2:
                            MotorBoy.localScale = new Vector3(-0.8f, 0.8f, 1);
                            MotorBoy.DOJumpAnchorPos(new Vector2(-570, MotorBoy.anchoredPosition.y), 60, 3, waitTime - 1f).SetEase(Ease.Linear);
                            Rotate = 1;
                            break;
                    }
                    SoundManager.Instance.PlayEffect(SoundName.effect_Motor);
                    DoFail("BoyJump");
                }
                //男孩打赏（金牌）
                else if (Failindex == 4)
                {
                    // Award outcome: input is unlocked and waitTime stays 0, so the boy stays put.
                    // Later item use on the boy goes through RideIfStopped, and Btn_Rideo now
                    // reaches the AwardAboutFrame failure.
                    ScreenTouch(false);
                    waitTime = 0;
                    for (int i = 0; i < AwardBoys.Length; i++)
                    {
                        AwardBoys[i].SetActive(true);
                    }
                    GameDataManager.SetOperation("BoysAward");
                }
            }
        }
        public override void DoFail(string operationName)
        {
            // Only the first failure runs and later calls return, so two outcomes cannot both
            // schedule results.
            if (IsEnd)
            {
                return;
            }
            IsEnd = true;
            ScreenTouch(true);
            if (operationName == "BananaPeel")//踩中香蕉皮
            {
                // MotorBoy2 reaches the center in 1 s and is swapped for MotorBoy2Faint[0].
                // MotorBoy2Faint[1] then spins 480 degrees while sliding to (26, -170) over 0.5 s
                // before BigMom becomes BigMomFaint. The result opens at 2.5 s, timed separately
                // from these tweens.
                MotorBoy2.DOAnchorPos(new Vector2(0, MotorBoy2.anchoredPosition.y), 1f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    MotorBoy2.gameObject.SetActive(false);
                    MotorBoy2Faint[0].gameObject.SetActive(true);
                    //减速飞车（踩中香蕉皮）
                    MotorBoy2Faint[1].DOAnchorPos(new Vector2(26, -170), 0.5f).SetEase(Ease.Linear);
                    MotorBoy2Faint[1].DOLocalRotate(new Vector3(0, 0, 480), 0.5f, RotateMode.FastBeyond360).SetEase(Ease.Linear).OnComplete(() =>
                      {
                          BigMom.SetActive(false);
                          BigMomFaint.SetActive(true);
                          SoundManager.Instance.PlayEffect(SoundName.effect_BigmomPain);
                      });
                });
                DelayStart(2.5f, () =>
                {
                    Window_Result.Fail(40);
                });
                AddStartCollect(20, 3);
            }
            else if (operationName == "PoliceHelpless")//警察无助
            {
                BigMom.SetActive(false);
                BigMomCallPolice.SetActive(true);
                // The police stop at x = -100 and are replaced by PoliceHelpless. The failure
                // result comes 3 s after the call.
                Police.DOAnchorPos(new Vector2(-100, Police.anchoredPosition.y), 1.5f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    Police.gameObject.SetActive(false);
                    PoliceHelpless.gameObject.SetActive(true);
                });
                DelayStart(3, () =>
                {
                    GameFail(39);
                });
                AddStartCollect(20, 2);
            }
            else if (operationName == "AboutFrame")//急刹飞车（扔手机）
            {
                // Chained tweens: Boys[0] reaches the center in 1 s, then Boys[1] and Boys[2] move
                // to -50 and 50. When Boys[2] arrives, the red boy sprite and BigMom swap. The
                // result is scheduled at 4 s, after the 2 s chain.
                Boys[0].DOAnchorPos(new Vector2(0, Boys[0].anchoredPosition.y), 1f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    Boys[1].DOAnchorPos(new Vector2(-50, Boys[1].anchoredPosition.y), 1f).SetEase(Ease.Linear);
                    Boys[2].DOAnchorPos(new Vector2(50, Boys[2].anchoredPosition.y), 1f).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        RedBoys[0].SetActive(false);
                        RedBoys[1].SetActive(true);
                        BigMom.SetActive(false);
                        BigMomSurprise.SetActive(true);
                        //大嘴巴生气
                        SoundManager.Instance.PlayEffect(SoundName.effect_男人生气);
                    });
                });
                DelayStart(4, () =>
                {
                    GameFail(41);
                });
                AddStartCollect(20, 4);
            }
            else if (operationName == "AwardAboutFrame")//打赏后的男孩生气
            {
                // The swaps here are immediate and the result follows after 2 s.
                AwardBoysAngry.SetActive(true);
                AwardBoys[0].SetActive(false);
                BigMom.SetActive(false);
                BigMomSurprise.SetActive(true);
                //大嘴巴生气
                SoundManager.Instance.PlayEffect(SoundName.effect_男人生气);
                DelayStart(2, () =>
                {
                    GameFail(41);
                });
                AddStartCollect(20, 4);
            }
            else if (operationName == "BoyJump")//男孩飞车跳跃
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_CrowCalled);
                Crow.DOAnchorPos(new Vector2(-400, Crow.anchoredPosition.y), 3f).SetEase(Ease.Linear);//小乌鸦咒语

                // Timeline from the jump: at 0.5 s BigMomHelpless appears and the lap timer is
                // cleared, at 1 s the dance sound plays, at 3.5 s GameFail(38) runs.
                Fail(3.5f, 38);
                DelayStart(1f, () =>
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_DanceShort);
                    //大嘴巴跳舞声音
                });
                DelayStart(0.5f, () =>
                {
                    // Stops the 2.5 s timer set by the jump lap, so Update does not start another
                    // lap.
                    waitTime = 0;
                    BigMom.SetActive(false);
                    BigMomHelpless.SetActive(true);
                });
                AddStartCollect(20, 1);
            }
        }
        public override void Succ()
        {
            base.Succ();
            // Clearing waitTime stops the laps.
            waitTime = 0;
            for (int x = 0; x < Notes.Length; x++)
            {
                Notes[x].Show();
            }
            // The notes were already shown above, and the flag is cleared before Complete runs.
            missComplete.isShowNotes = false;
            missComplete.Complete();

            // Timeline: BigMom is hidden at 1.4 s and the result window opens at 6 s.
            DelayStart(1.4f, () =>
            {
                //各种胜利的图层如：人物图层和大嘴巴图层关闭显示
                BigMom.SetActive(false);
            });
            DelayStart(6, () =>
            {
                //打开结算界面
                Window_Result.Succ();
            });
        }
        /// <summary>
        /// Schedules GameFail with the given index after delayTime seconds.
        /// </summary>
        protected void Fail(float delayTime, int failIndex)
        {
            DelayStart(delayTime, () =>
             {
                 GameFail(failIndex);
             });
        }
    }
}
