/*
 * Runs a sorting mission where items from the bag are placed into four slots chosen by index. Each
 * accepted item adds to CorrectCount and sets its own operation flag. When all five flags of
 * either group are set, the matching summary flag is set. Btn_Rideo succeeds only after more than
 * nine correct placements; otherwise it and each wrong action go through DoFail. DoFail uses the
 * last slot index to place the BigMom sprites over that slot. The paint bucket turns one glove
 * item into "M23YouQiTong", which slot 2 accepts.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BRAVOLIO
{
    public class Mission23 : MissionBase
    {
        public Image BigMomPut;
        public Image BigMomFaint;
        public Image OnDutyBigMom;
        //挑颜料桶
        public Image PaintBucket;
        public Image[] BigMomPick;
        public Image[] BigMomSwingArms;
        public Image BigMomCry;

        public Image[] HideImage;
        public Image[] ShowImage;

        public Image[] Notes;
        public MissComplete Complete;

        /// <summary>
        /// Last slot passed to SetGarbage; DoFail reads it to place BigMomPut and BigMomFaint over
        /// that slot.
        /// </summary>
        int WhichIndex;
        /// <summary>
        /// Grows by one for each accepted placement and never goes down. Across the four slots
        /// eleven item names are accepted, and Btn_Rideo needs ten placements.
        /// </summary>
        int CorrectCount;

        private void Start()
        {
            // Indexes Notes 0 to 2 directly, so at least three notes must be assigned.
            NotesFly(Notes[0].rectTransform, 30f, 60f, 2);
            NotesFly(Notes[1].rectTransform, 25f, 50f, 3);
            NotesFly(Notes[2].rectTransform, 15f, 40f, 2);
        }

        public void Btn_Rideo()
        {
            if (CorrectCount > 9)
            {
                Succ();
                return;
            }
            DoFail("RideoFail");
        }

        public void Btn_PaintBucket()
        {
            if (Bag.IsSelect("M23XiangJiaoShouTao"))
            {
                // Sets "SetM23XiangJiaoShouTao", a different key from the "M23XiangJiaoShouTao"
                // flag that slot 1 sets and SetHalfGarbage checks.
                GameDataManager.SetOperation("SetM23XiangJiaoShouTao");

                ScreenTouch(true);
                BigMomPick[0].SetActive(true);
                BigMomPick[2].SetActive(true);
                DelayStart(0.5f, delegate
                {
                    BigMomPick[0].SetActive(false);
                    BigMomPick[2].SetActive(false);
                    // The glove is unselected rather than used, so it stays in the bag for slot 1,
                    // and "M23YouQiTong" is added for slot 2.
                    Bag.UnSelect();
                    PaintBucket.Hide(false);
                    Bag.GetItem("M23YouQiTong");
                    ScreenTouch(false);
                });
            }
            else
            {
                DoFail("PaintDirty");
            }
        }

        /// <summary>
        /// Each case checks for its accepted items first, then for any other selected item
        /// ("SetWrong", which uses it up), then for no selection ("BeSmokedto"). WhichIndex is
        /// stored before the checks, so DoFail sees this slot.
        /// </summary>
        public void SetGarbage(int index)
        {
            WhichIndex = index;
            switch (index)
            {
                case 0:
                    if (Bag.IsSelect("M23XiangJiaoPi") || Bag.IsSelect("M7YuGuTou"))
                    {
                        // Each flag is set before the check call, so the group is found complete
                        // on the placement that sets its last flag, whatever order the items came
                        // in.
                        if (Bag.IsSelect("M23XiangJiaoPi"))
                        {
                            GameDataManager.SetOperation("M23XiangJiaoPi");
                            SetHalfGarbage();
                        }
                        if (Bag.IsSelect("M7YuGuTou"))
                        {
                            GameDataManager.SetOperation("M7YuGuTou");
                            SetHalfGarbage1();
                        }

                        Bag.UseItem();
                        CorrectCount += 1;
                    }
                    else if (Bag.IsSelect())
                    {
                        Bag.UseItem();
                        DoFail("SetWrong");
                    }
                    else
                    {
                        DoFail("BeSmokedto");
                    }
                    break;
                case 1:
                    // "M7GuanTou" is accepted and counted here but sets no flag, so it adds to
                    // CorrectCount without touching either summary flag.
                    if (Bag.IsSelect("M7GuanTou") || Bag.IsSelect("M23XiangJiaoShouTao") || Bag.IsSelect("M23HuaiDiaoDeWuRenJi") ||
                        Bag.IsSelect("M23ZhiXiangZi"))
                    {
                        if (Bag.IsSelect("M23XiangJiaoShouTao"))
                        {
                            GameDataManager.SetOperation("M23XiangJiaoShouTao");
                            SetHalfGarbage();
                        }
                        if (Bag.IsSelect("M23HuaiDiaoDeWuRenJi"))
                        {
                            GameDataManager.SetOperation("M23HuaiDiaoDeWuRenJi");
                            SetHalfGarbage1();
                        }
                        if (Bag.IsSelect("M23ZhiXiangZi"))
                        {
                            GameDataManager.SetOperation("M23ZhiXiangZi");
                            SetHalfGarbage1();
                        }

                        Bag.UseItem();
                        CorrectCount += 1;
                    }
                    else if (Bag.IsSelect())
                    {
                        Bag.UseItem();
                        DoFail("SetWrong");
                    }
                    else
                    {
                        DoFail("BeSmokedto");
                    }
                    break;
                case 2:
                    if (Bag.IsSelect("M23YouQiTong") || Bag.IsSelect("M7GuoQiYaoWu") || Bag.IsSelect("M23YingGuangDeng"))
                    {
                        if (Bag.IsSelect("M23YouQiTong"))
                        {
                            GameDataManager.SetOperation("M23YouQiTong");
                            SetHalfGarbage();
                        }
                        if (Bag.IsSelect("M7GuoQiYaoWu"))
                        {
                            GameDataManager.SetOperation("M7GuoQiYaoWu");
                            SetHalfGarbage();
                        }
                        if (Bag.IsSelect("M23YingGuangDeng"))
                        {
                            GameDataManager.SetOperation("M23YingGuangDeng");
                            SetHalfGarbage();
                        }

                        Bag.UseItem();
                        CorrectCount += 1;
                    }
                    else if (Bag.IsSelect())
                    {
                        Bag.UseItem();
                        DoFail("SetWrong");
                    }
                    else
                    {
                        DoFail("BeSmokedto");
                    }
                    break;
                case 3:
                    if (Bag.IsSelect("M23DaGuTou") || Bag.IsSelect("M23HeTaoKe"))
                    {
                        if (Bag.IsSelect("M23DaGuTou"))
                        {
                            GameDataManager.SetOperation("M23DaGuTou");
                            SetHalfGarbage1();
                        }
                        if (Bag.IsSelect("M23HeTaoKe"))
                        {
                            GameDataManager.SetOperation("M23HeTaoKe");
                            SetHalfGarbage1();
                        }

                        Bag.UseItem();
                        CorrectCount += 1;
                    }
                    else if (Bag.IsSelect())
                    {
                        Bag.UseItem();
                        DoFail("SetWrong");
                    }
                    else
                    {
                        DoFail("BeSmokedto");
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Sets "PutGarbage" once all five of its item flags are set. Each of those items calls
        /// this after setting its own flag.
        /// </summary>
        void SetHalfGarbage()
        {
            if (GameDataManager.GetOperation("M23XiangJiaoPi") && GameDataManager.GetOperation("M23XiangJiaoShouTao") &&
                GameDataManager.GetOperation("M23YouQiTong") && GameDataManager.GetOperation("M7GuoQiYaoWu") && GameDataManager.GetOperation("M23YingGuangDeng"))
            {
                GameDataManager.SetOperation("PutGarbage");
            }
        }

        /// <summary>
        /// Same as SetHalfGarbage for the other five item flags, setting "PutGarbage1".
        /// </summary>
        void SetHalfGarbage1()
        {
            if (GameDataManager.GetOperation("M7YuGuTou") && GameDataManager.GetOperation("M23HuaiDiaoDeWuRenJi") && GameDataManager.GetOperation("M23ZhiXiangZi")
                && GameDataManager.GetOperation("M23DaGuTou") && GameDataManager.GetOperation("M23HeTaoKe"))
            {
                GameDataManager.SetOperation("PutGarbage1");
            }
        }

        public override void DoFail(string operationName)
        {
            base.DoFail(operationName);
            // Turned on for every failure kind and never turned off in this class.
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            if (operationName == "BeSmokedto")
            {
                // Fixed x positions of the four slots, all at y 53; BigMomFaint sits 13 to 18
                // units left of BigMomPut. A zero-duration DOAnchorPos places the sprite at once.
                switch (WhichIndex)
                {
                    case 0: BigMomPut.rectTransform.DOAnchorPos(new Vector2(-213, 53), 0); BigMomFaint.rectTransform.DOAnchorPos(new Vector2(-230, 53), 0); break;
                    case 1: BigMomPut.rectTransform.DOAnchorPos(new Vector2(-68, 53), 0); BigMomFaint.rectTransform.DOAnchorPos(new Vector2(-83, 53), 0); break;
                    case 2: BigMomPut.rectTransform.DOAnchorPos(new Vector2(78, 53), 0); BigMomFaint.rectTransform.DOAnchorPos(new Vector2(64, 53), 0); break;
                    case 3: BigMomPut.rectTransform.DOAnchorPos(new Vector2(228, 53), 0); BigMomFaint.rectTransform.DOAnchorPos(new Vector2(210, 53), 0); break;
                }

                BigMomPut.SetActive(true);

                // BigMomPut shows for one second before being replaced by the fainting sprite, and
                // the fail window follows one second after that.
                CoroutineManager.Instance.DelayStart(1f, delegate
                {
                    BigMomPut.SetActive(false);
                    BigMomFaint.SetActive(true);
                    SoundManager.Instance.PlayEffect(SoundName.effect_BigmomPain);
                });
                CoroutineManager.Instance.DelayStart(2f, delegate
                {
                    Window_Result.Fail(5);
                });
                AddStartCollect(26, 3);
            }
            else if (operationName == "SetWrong")
            {
                // Only BigMomPut is moved here, since this branch does not use the fainting
                // sprite.
                switch (WhichIndex)
                {
                    case 0: BigMomPut.rectTransform.DOAnchorPos(new Vector2(-213, 53), 0); break;
                    case 1: BigMomPut.rectTransform.DOAnchorPos(new Vector2(-68, 53), 0); break;
                    case 2: BigMomPut.rectTransform.DOAnchorPos(new Vector2(78, 53), 0); break;
                    case 3: BigMomPut.rectTransform.DOAnchorPos(new Vector2(228, 53), 0); break;
                }

                BigMomPut.SetActive(true);
                OnDutyBigMom.SetActive(true);
                SoundManager.Instance.PlayEffect(SoundName.effect_Whistle);

                CoroutineManager.Instance.DelayStart(2f, delegate
                {
                    Window_Result.Fail(6);
                });
                AddStartCollect(26, 2);
            }
            else if (operationName == "RideoFail")
            {
                // Unlike "SetWrong", no slot sprite is shown, because Btn_Rideo leaves WhichIndex
                // out of it.
                OnDutyBigMom.SetActive(true);
                SoundManager.Instance.PlayEffect(SoundName.effect_Whistle);
                DelayStart(1.5f, delegate
                {
                    Window_Result.Fail(6);
                });
                AddStartCollect(26, 2);
            }
            else if (operationName == "PaintDirty")
            {
                BigMomPick[0].SetActive(true);
                BigMomPick[1].SetActive(true);
                DelayStart(0.5f, delegate
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_BigmomPain);
                    BigMomPick[0].SetActive(false);
                    BigMomPick[1].SetActive(false);
                    BigMomSwingArms[0].SetActive(true);
                    // Four yoyo loops of 0.25s swing the arm to 65 degrees and back twice. The cry
                    // sprite appears 1.5s after the call, and the fail window opens at 4s.
                    BigMomSwingArms[1].rectTransform.DOLocalRotate(new Vector3(0, 0, 65), 0.25f).SetEase(Ease.Linear).SetLoops(4, LoopType.Yoyo).OnComplete(delegate
                    {
                        BigMomSwingArms[0].SetActive(false);
                        BigMomCry.SetActive(true);
                    });
                });
                DelayStart(4f, delegate
                {
                    Window_Result.Fail(49);
                });
                AddStartCollect(26, 1);
            }
        }

        /// <summary>
        /// Swaps the HideImage set for the ShowImage set, shows the notes and plays the Complete
        /// animation. The success window opens six seconds later.
        /// </summary>
        public override void Succ()
        {
            base.Succ();
            for (int t = 0; t < HideImage.Length; t++)
            {
                HideImage[t].SetActive(false);
            }
            for (int t = 0; t < ShowImage.Length; t++)
            {
                ShowImage[t].SetActive(true);
            }
            for (int t = 0; t < Notes.Length; t++)
            {
                Notes[t].Show();
            }
            Complete.gameObject.SetActive(true);
            Complete.Complete();
            CoroutineManager.Instance.DelayStart(6f, delegate
            {
                Window_Result.Succ();
            });
        }
    }
}
