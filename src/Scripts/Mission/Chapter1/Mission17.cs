/*
 * Drives level 17 as a chain of item uses. Giving M17YingBi to the man yields M17ChongLangBan.
 * Using that on Uncle plays a ride that grants M17BoFangQi. That item wins on BigMom and loses on
 * Uncle. Tapping Crab, or a second Probe, are the other losing routes. Every ending runs through
 * DoFail or Succ, which call the base version first, play a timeline built from DelayStart calls
 * counted from that moment, and end by opening Window_Result.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace BRAVOLIO
{
    /// <summary>
    /// 关卡第17关
    /// </summary>
    public class Mission17 : MissionBase
    {
        public Image[] Notes;
        public RectTransform Move;
        public Image Left;
        public Image Right;
        public Image Surfboard;
        public Image WaterRideo;

        public Image Crab;
        public Image Uncle;
        public Image UncleNipped;
        public Image UncleProbe;
        public Image[] UncleSurfing;
        public Image BigMom;
        public Image[] FailPeople;
        public Image BigWaves;
        public Image[] DrownedRat;
        public Person PeopleRun;
        public GameObject Rideo;
        public Image[] DancePeople;

        /// <summary>
        /// Raised inside Probe's delayed callback and never reset, so the second completed probe
        /// ends the level.
        /// </summary>
        private int probeCount;

        void Start()
        {
            // Notes must hold at least three images.
            NotesFly(Notes[0].rectTransform, 30, 60, 2);
            NotesFly(Notes[1].rectTransform, 25, 50, 3);
            NotesFly(Notes[2].rectTransform, 15, 40, 2);
        }

        /// <summary>
        /// Index 0 slides Move to x = -640 and index 1 back to x = 0, each over 1 s. Any other
        /// index does nothing. The side being left is hidden at once, and the other side appears
        /// only in OnComplete. m_FloatingBg.raycastTarget is true for the length of the slide and
        /// is reset in the same callback.
        /// </summary>
        public void Btn_Move(int index)
        {
            switch (index)
            {
                case 0:
                    UIRoot.Instance.m_FloatingBg.raycastTarget = true;
                    Right.SetActive(false);
                    Move.DOAnchorPos(new Vector2(-640, 0), 1).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        UIRoot.Instance.m_FloatingBg.raycastTarget = false;
                        Left.SetActive(true);
                    });
                    break;

                case 1:
                    UIRoot.Instance.m_FloatingBg.raycastTarget = true;
                    Left.SetActive(false);
                    Move.DOAnchorPos(new Vector2(0, 0), 1).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        UIRoot.Instance.m_FloatingBg.raycastTarget = false;
                        Right.SetActive(true);
                    });
                    break;
            }
        }

        /// <summary>
        /// Always fails; no item is checked.
        /// </summary>
        public void Btn_Crab()
        {
            DoFail("CrabNipped");
        }

        /// <summary>
        /// Only M17BoFangQi reacts here. With any other selection, or none, the tap does nothing.
        /// </summary>
        public void Btn_BigMom()
        {
            if (Bag.IsSelect("M17BoFangQi"))
            {
                Bag.UseItem();
                Succ();
            }
        }

        /// <summary>
        /// The M17BoFangQi item that wins on BigMom loses when used here.
        /// </summary>
        public void Btn_Uncle()
        {
            if (Bag.IsSelect("M17BoFangQi"))
            {
                Bag.UseItem();
                DoFail("BigWavesPeople");
            }
            else if (Bag.IsSelect("M17ChongLangBan"))
            {
                // This ride is the source of M17BoFangQi. The item is granted 0.8 s in, as
                // UncleSurfing[1] starts a second 1 s leg to (-34, 172). Uncle and
                // ScreenTouch(false) come back only when that leg ends, 1.8 s after the tap.
                GameDataManager.SetOperation("SetM17ChongLangBan");
                ScreenTouch(true);
                Bag.UseItem();
                Uncle.SetActive(false);
                UncleSurfing[0].SetActive(true);
                UncleSurfing[0].rectTransform.DOAnchorPos(new Vector2(-470, UncleSurfing[0].rectTransform.anchoredPosition.y), 1).SetEase(Ease.Linear);
                DelayStart(0.8f, () =>
                {
                    WaterRideo.SetActive(false);
                    Bag.GetItem("M17BoFangQi", false);
                    UncleSurfing[1].rectTransform.DOAnchorPos(new Vector2(-34, 172), 1).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        UncleSurfing[1].SetActive(false);
                        Uncle.SetActive(true);
                        ScreenTouch(false);
                    });
                });
            }
        }

        /// <summary>
        /// Swaps Uncle for UncleProbe for 0.5 s. The first call restores the scene. On the second,
        /// probeCount reaches 2, which is greater than 1, so it fails and leaves UncleProbe for the
        /// fail timeline to hide.
        /// </summary>
        public void Probe()
        {
            ScreenTouch(true);
            Uncle.SetActive(false);
            UncleProbe.SetActive(true);
            DelayStart(0.5f, () =>
            {
                probeCount++;
                if (probeCount > 1)
                {
                    DoFail("BigWavesUncle");
                }
                else
                {
                    ScreenTouch(false);
                    Uncle.SetActive(true);
                    UncleProbe.SetActive(false);
                }
            });
        }

        /// <summary>
        /// base.Btn_Man runs whatever is selected. Only with M17YingBi selected is that item
        /// consumed, SetM17YingBi recorded, M17ChongLangBan offered through PopAddItem and
        /// Surfboard hidden.
        /// </summary>
        public override void Btn_Man()
        {
            base.Btn_Man();

            if (Bag.IsSelect("M17YingBi"))
            {
                Bag.UseItem();
                GameDataManager.SetOperation("SetM17YingBi");
                Bag.PopAddItem("M17ChongLangBan");
                Surfboard.Hide();
            }
        }

        /// <summary>
        /// Each branch ends in its own Window_Result.Fail index (30, 31, 32) and
        /// AddStartCollect(17, n) with n from 1 to 3. An unmatched name only reaches base.DoFail.
        /// </summary>
        public override void DoFail(string operationName)
        {
            base.DoFail(operationName);

            if (operationName == "CrabNipped")
            {
                Crab.SetActive(false);
                Uncle.SetActive(false);
                UncleNipped.SetActive(true);
                SoundManager.Instance.PlayEffect(SoundName.effect_惨叫);
                DelayStart(1.5f, () =>
                {
                    Window_Result.Fail(30);
                });

                AddStartCollect(17, 1);
            }
            else if (operationName == "BigWavesUncle")
            {
                // BigWaves shows at once. At 0.8 s it and WaterRideo give way to DrownedRat[0]
                // alone, and the result opens at 1.5 s.
                SoundManager.Instance.PlayEffect(SoundName.effect_海浪);
                BigWaves.SetActive(true);
                DelayStart(0.8f, () =>
                {
                    WaterRideo.SetActive(false);
                    BigWaves.SetActive(false);
                    DrownedRat[0].SetActive(true);
                    UncleProbe.SetActive(false);
                    SoundManager.Instance.PlayEffect(SoundName.effect_惨叫);
                });
                DelayStart(1.5f, () =>
                {
                    Window_Result.Fail(31);
                });

                AddStartCollect(17, 2);
            }
            else if (operationName == "BigWavesPeople")
            {
                // Timeline: FailPeople appear at 0 s and waves at 0.5 s. At 1 s Uncle, people and
                // waves are replaced by every DrownedRat image, and the result opens at 3 s.
                for (int i = 0; i < FailPeople.Length; i++)
                {
                    FailPeople[i].SetActive(true);
                }
                DelayStart(0.5f, () =>
                {
                    BigWaves.SetActive(true);
                    WaterRideo.SetActive(false);
                    SoundManager.Instance.PlayEffect(SoundName.effect_惨叫);
                });

                DelayStart(1, () =>
                {
                    Uncle.SetActive(false);
                    for (int i = 0; i < FailPeople.Length; i++)
                    {
                        FailPeople[i].SetActive(false);
                    }
                    BigWaves.SetActive(false);
                    for (int i = 0; i < DrownedRat.Length; i++)
                    {
                        DrownedRat[i].SetActive(true);
                    }
                });
                DelayStart(3, () =>
                {
                    Window_Result.Fail(32);
                });

                AddStartCollect(17, 3);
            }
        }

        /// <summary>
        /// Music, Rideo and notes start at once. At 1 s PeopleRun runs to (600, -15) over 1 s, then
        /// BigMom and the runner give way to DancePeople. The result waits until 5 s.
        /// </summary>
        public override void Succ()
        {
            base.Succ();

            SoundManager.Instance.PlayEffect(SoundName.effect_Dance);
            Rideo.SetActive(true);

            for (int i = 0; i < Notes.Length; i++)
            {
                Notes[i].Show();
            }

            DelayStart(1, () =>
            {
                PeopleRun.DoRun(new Vector2(600, -15), 1, () =>
                {
                    BigMom.SetActive(false);
                    PeopleRun.SetActive(false);
                    for (int i = 0; i < DancePeople.Length; i++)
                    {
                        DancePeople[i].SetActive(true);
                    }
                });
            });

            DelayStart(5, () =>
            {
                Window_Result.Succ();
            });
        }
    }
}
