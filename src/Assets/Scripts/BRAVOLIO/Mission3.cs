/*
 * Runs the radio puzzle. Start sets the looping background animations. Btn_Radio branches on
 * whether the stored "SetM3BanShou" operation exists and whether the "M3BanShou" bag item is
 * selected: if the operation exists, the mission succeeds; with the item selected, the radio is
 * repaired and the operation is stored; otherwise each tap kicks the radio and counts up. The
 * third unrepaired tap triggers DoFail("RadioPickup"), which plays the failure sequence, while
 * Succ plays the celebration. Both show their result window after a delay. Reset clears the tap
 * count.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BRAVOLIO
{
    public class Mission3 : MissionBase
    {
        public RectTransform Panel;
        public Person UncleWalk;
        public Image UncleLook;
        public Person UncleRun;
        public Image Radio;
        public Image RadioBreak;
        public Image BigMom;
        public Image BigMomSerious;
        public Image BigMomSurprised;
        public RectTransform BigMomLeg;
        public Image Flap;
        public Person ManRect;
        public Image[] People;
        public Image[] Notes;
        public Image[] Noise;
        public Image[] SuccNotes;
        public Image AirBubbles;
        public Image Repair;
        private Vector3[] m_Notes = new Vector3[4];
        private Vector3[] m_Notes1 = new Vector3[4];
        private Vector3[] m_Notes2 = new Vector3[4];
        private bool isTiming;
        private int Click = 0;
        private float waitTime = 1;
        private void Start()
        {
            // Each success note gets a different spread and duration so the three notes drift out
            // of step with each other.
            NotesFly(SuccNotes[0].rectTransform, 30, 60, 2);
            NotesFly(SuccNotes[1].rectTransform, 25, 50, 3);
            NotesFly(SuccNotes[2].rectTransform, 15, 40, 2);
            // The noise marks bob between their placed position and a fixed offset for ever, as
            // Yoyo runs back and forth with no loop limit.
            Noise[0].rectTransform.DOAnchorPos(new Vector2(Noise[0].rectTransform.anchoredPosition.x + 35, Noise[0].rectTransform.anchoredPosition.y - 20), 1).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            Noise[1].rectTransform.DOAnchorPos(new Vector2(Noise[1].rectTransform.anchoredPosition.x + 15, Noise[1].rectTransform.anchoredPosition.y - 20), 1).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            Noise[2].rectTransform.DOAnchorPos(new Vector2(Noise[2].rectTransform.anchoredPosition.x - 15, Noise[2].rectTransform.anchoredPosition.y - 20), 1).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        }
        public void Btn_Radio()
        {
            // After a repair has been stored, any further tap on the radio goes straight to
            // success.
            if (GameDataManager.GetOperation("SetM3BanShou"))//已修复
            {
                Succ();
                return;
            }
            if (Bag.IsSelect("M3BanShou"))
            {
                // Screen touch is turned on here and turned off only in the wrench tween's
                // OnComplete, so it spans the whole repair animation.
                ScreenTouch(true);
                Bag.UseItem(true);
                for (int i = 0; i < Noise.Length; i++)
                {
                    Noise[i].Hide();
                }
                // The operation is stored before the animation starts, so the next tap takes the
                // success branch above.
                GameDataManager.SetOperation("SetM3BanShou");
                Repair.Visiable();
                // The wrench swings four 0.3 s half-cycles, to 30° and back twice, so the callback
                // fires after about 1.2 s.
                Repair.rectTransform.DOLocalRotate(new Vector3(0, 0, 30), 0.3f).SetEase(Ease.Linear).SetLoops(4, LoopType.Yoyo).OnComplete(() =>
                {
                    //扳手修理收音机动画
                    BigMom.DOFade(0, 0.5f);
                    BigMomSerious.DOFade(0, 0.5f);
                    BigMomLeg.GetComponent<Image>().DOFade(0, 0.5f);
                    Repair.InVisiable();
                    ScreenTouch(false);
                });
            }
            else
            {
                // Finishing any running leg tween first makes a fast tap start from the leg's end
                // pose instead of stacking rotations.
                BigMomLeg.DOComplete();
                BigMomLeg.DOLocalRotate(new Vector3(0, 0, 0), 0.05f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    //打开收音机闪屏特效
                    DoFlap();
                    //打开收音机腿转动
                    BigMomLeg.DOLocalRotate(new Vector3(0, 0, -20), 0.05f).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        // Click counts the kicks that finish without a repair: taps 1 and 2 only
                        // shake the noise marks, and tap 3 (Click = 3) fails the mission.
                        Click++;
                        if (Click > 2)
                        {
                            DoFail("RadioPickup");
                            return;
                        }
                        else
                        {
                            //收音机上的声波颤动
                            for (int i = 0; i < Noise.Length; i++)
                            {
                                Noise[i].DOComplete();
                            }
                            for (int i = 0; i < Noise.Length; i++)
                            {
                                Noise[i].rectTransform.DOLocalRotate(new Vector3(0, 0, 30), 0.1f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo);
                            }
                        }
                    });
                });
            }
        }
        /// <summary>
        /// Screen flash plus panel shake for each kick. The earlier flash and shake are completed
        /// first so rapid taps restart cleanly. The flash rises to full alpha in 0.04 s and falls
        /// back in 0.03 s.
        /// </summary>
        private void DoFlap()
        {
            Flap.DOComplete();
            Panel.DOComplete();
            Panel.DOShakeAnchorPos(0.1f, 4, 4, 3).SetEase(Ease.Linear);
            SoundManager.Instance.PlayEffect(SoundName.effect_Impact);
            Flap.DOFade(1, 0.04f).SetEase(Ease.Linear).OnComplete(() => { Flap.DOFade(0, 0.03f).SetEase(Ease.Linear); });
        }
        /// <summary>
        /// Raises raycastTarget on the floating background for one second while the mission state
        /// is cleared. After a reset, three more unrepaired kicks are needed to fail again.
        /// </summary>
        public void Reset()
        {
            UIRoot.Instance.m_FloatingBg.raycastTarget = true;
            isTiming = false;
            Click = 0;
            for (int i = 0; i < Noise.Length; i++)
            {
                Noise[i].Hide();
            }
            CoroutineManager.Instance.DelayStart(1, () =>
            {
                UIRoot.Instance.m_FloatingBg.raycastTarget = false;
            });
        }
        public override void DoFail(string operationName)
        {
            base.DoFail(operationName);
            isTiming = false;
            // Broken-radio chain: the uncle walks to (0,0) in 3 s and looks for 1 s, then runs to
            // x = 550 in 1 s, and Fail(1) opens when he arrives. The big mom's flip at 0.6 s lands
            // during that run.
            if (operationName == "RadioPickup")
            {
                BigMomSerious.SetActive(false);
                BigMomSurprised.SetActive(true);
                RadioBreak.SetActive(true);
                Radio.SetActive(false);
                AirBubbles.SetActive(true);
                UncleWalk.DoRun(new Vector2(0, 0), 3, () =>
                {
                    UncleWalk.SetActive(false);
                    UncleLook.SetActive(true);
                    CoroutineManager.Instance.DelayStart(1, () =>
                    {
                        for (int i = 0; i < Notes.Length; i++)
                        {
                            Notes[i].SetActive(false);
                        }

                        RadioBreak.SetActive(false);
                        UncleLook.SetActive(false);
                        UncleRun.SetActive(true);
                        CoroutineManager.Instance.DelayStart(0.6f, () =>
                        {
                            SoundManager.Instance.PlayEffect(SoundName.effect_BigmomHelpless);
                            // The negative x scale mirrors the sprite horizontally, and the 0.9
                            // shrinks it slightly.
                            BigMom.rectTransform.localScale = new Vector3(-0.9f, 1, 1);
                        });
                        UncleRun.DoRun(new Vector2(550, 0), 1, () =>
                        {
                            Window_Result.Fail(1);
                        });
                    });
                });
                // Runs right away, not after the animation chain above.
                AddStartCollect(3, 1);
            }
        }
        public override void Succ()
        {
            base.Succ();
            SoundManager.Instance.PlayEffect(SoundName.effect_Dance);
            for (int i = 0; i < SuccNotes.Length; i++)
            {
                SuccNotes[i].Show();
            }
            isTiming = false;
            ManRect.SetActive(true);
            // The runner's arrival swaps him and the big mom for the People images, while the
            // result window is timed on its own at 5 s.
            ManRect.DoRun(new Vector2(0, -150), 1.5f, () =>
            {
                ManRect.SetActive(false);
                BigMom.SetActive(false);
                for (int i = 0; i < People.Length; i++)
                {
                    People[i].SetActive(true);
                }
            });
            CoroutineManager.Instance.DelayStart(5, () =>
            {
                Window_Result.Succ();
            });
        }
    }
}
