/*
 * Runs mission ten as a small state machine built on operation flags kept by GameDataManager.
 * Btn_Bunkers either starts digging with M10ChanZi, which fails after too many digs, or uses
 * M10ShuiTong to set LandCondensation and stop the smoke and wind. Btn_Rideo then succeeds only if
 * LandCondensation was set. Every other choice goes to DoFail, whose branch picks the animation,
 * result index and collectible.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;


namespace BRAVOLIO
{
    /// <summary>
    /// 第十关 宠粉攻势
    /// </summary>
    public class Mission10 : MissionBase
    {
        public Image Smoke;
        public Image[] Notes;
        public RectTransform Move;
        public Image Left;
        public Image Right;
        /// <summary>
        /// 粉色的Dustbin
        /// </summary>
        public Image Dusty;
        /// <summary>
        /// 凝水地
        /// </summary>
        public Image LandOfCondensation;
        /// <summary>
        /// 大姐掏泥巴
        /// </summary>
        public Image BigMomDig;
        /// <summary>
        /// 泥坑
        /// </summary>
        public Image SoilPit;
        /// <summary>
        /// Indexed by Click, which is 0, 1 or 2 whenever a sprite is read, so at least three
        /// entries are needed.
        /// </summary>
        public Sprite[] SoilPitSprites;
        /// <summary>
        /// 小土丘
        /// </summary>
        public Image Mound;
        /// <summary>
        /// Indexed by Click in the same way as SoilPitSprites.
        /// </summary>
        public Sprite[] MoundSprites;
        /// <summary>
        /// 帅哥 被人扣住了
        /// </summary>
        public Image BoyleBuried;
        /// <summary>
        /// 点击掏浆次数
        /// </summary>
        int Click;
        /// <summary>
        /// 贴吧2 小哥跑步
        /// </summary>
        public Person Panel1PeopleRun;
        /// <summary>
        /// 贴吧2 围观群众
        /// </summary>
        public Image[] Panel1CrowdScattered;
        /// <summary>
        /// Dustbin跑步的人
        /// </summary>
        public Person Panel2PeopleRun;
        /// <summary>
        /// 群众惊吓
        /// </summary>
        public Image[] CrowdScattered;
        /// <summary>
        /// 喷水特效
        /// </summary>
        public Image[] WaterSpray;
        public MissComplete missComplete;
        /// <summary>
        /// Countdown to the next wind sound. Update lowers it while it is positive, and once it
        /// drops below zero it plays the sound and resets to 3.5. Setting it to exactly 0 stops the
        /// cycle, because neither check then passes.
        /// </summary>
        private float waitTime = 1.5f;
        private void Start()
        {
            NotesFly(Notes[0].rectTransform);
            NotesFly(Notes[1].rectTransform, 25, 50, 3);
            NotesFly(Notes[2].rectTransform, 15, 40, 2);

            // The smoke slides to a fixed anchored point over 4 seconds and jumps back each loop;
            // Btn_Bunkers fades it out rather than stopping this tween.
            Smoke.rectTransform.DOAnchorPos(new Vector2(-850, -97f), 4).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
        }

        private void Update()
        {
            if (waitTime > 0)
            {
                waitTime -= Time.deltaTime;
            }

            if (waitTime < 0)
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_wind);
                waitTime = 3.5f;
            }
        }

        /// <summary>
        /// Index 0 pans Move to x = -640 and index 1 back to x = 0 over one second; any other index
        /// does nothing. The floating background is a raycast target only during the pan. The arrow
        /// being left is hidden at once, and the one for the way back appears on arrival.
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
                    Move.DOAnchorPos(new Vector2(0f, 0), 1).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        UIRoot.Instance.m_FloatingBg.raycastTarget = false;
                        Right.SetActive(true);
                    });
                    break;
            }
        }

        /// <summary>
        /// Index 1 succeeds only after LandCondensation is recorded and otherwise fails as "Dusty";
        /// index 2 always fails as "BoyWater".
        /// </summary>
        public void Btn_Rideo(int index)
        {
            if (index == 1)
            {
                if (GameDataManager.GetOperation("LandCondensation"))
                {
                    Succ();
                }
                else
                {
                    DoFail("Dusty");
                }
            }
            else if (index == 2)
            {
                DoFail("BoyWater");
            }


        }

        /// <summary>
        /// Once LandCondensation is set, clicks on the pit are ignored. Digging works only while
        /// M10ChanZi is selected. The first dig records Digging and shows the stage-0 sprites.
        /// Later digs raise Click to 1 and 2, and the fourth dig makes Click 3 and fails as
        /// "BigMomTired".
        /// </summary>
        public void Btn_Bunkers()
        {
            if (GameDataManager.GetOperation("LandCondensation"))
            {
                return;
            }

            if (GameDataManager.GetOperation("Digging"))
            {
                if (Bag.IsSelect("M10ChanZi"))
                {
                    ScreenTouch(true);
                    Click++;
                    BigMomDig.SetActive(true);

                    // Touch stays blocked for the one-second dig and is released only on the
                    // non-failing branch.
                    CoroutineManager.Instance.DelayStart(1, () =>
                    {
                        BigMomDig.SetActive(false);
                        if (Click > 2)
                        {
                            DoFail("BigMomTired");
                        }
                        else
                        {
                            ScreenTouch(false);
                            SoilPit.sprite = SoilPitSprites[Click];
                            Mound.sprite = MoundSprites[Click];
                        }
                    });

                }
            }
            else
            {
                if (Bag.IsSelect("M10ChanZi"))
                {
                    ScreenTouch(true);
                    GameDataManager.SetOperation("Digging");
                    BigMomDig.SetActive(true);
                    CoroutineManager.Instance.DelayStart(1, () =>
                    {
                        BigMomDig.SetActive(false);
                        SoilPit.sprite = SoilPitSprites[Click];
                        Mound.sprite = MoundSprites[Click];
                        SoilPit.Visiable();
                        Mound.Visiable();
                        ScreenTouch(false);
                    });
                }
                else if (Bag.IsSelect("M10ShuiTong"))
                {
                    // Only accepted before digging starts. Recording LandCondensation both locks
                    // the pit and lets Btn_Rideo(1) succeed, and setting waitTime to 0 silences
                    // the wind.
                    Bag.UseItem(true);
                    LandOfCondensation.Show();
                    GameDataManager.SetOperation("LandCondensation");
                    Smoke.DOFade(0, 1).SetEase(Ease.Linear);
                    waitTime = 0;
                }
            }
        }
        /// <summary>
        /// 失败动画
        /// </summary>
        /// <param name="pink"></param>
        private void FailAnim(bool pink = true)
        {
            // After the one-second run, every CrowdScattered image is activated and entries 0 to 3
            // slide to x = ±600. With pink false, entry 0 appears but stays in place. The array
            // needs at least four entries.
            Panel2PeopleRun.DoRun(new Vector2(50, -120), 1, () =>
            {
                Panel2PeopleRun.SetActive(false);
                SoundManager.Instance.PlayEffect(SoundName.effect_BigmomPain);
                for (int i = 0; i < CrowdScattered.Length; i++)
                {
                    CrowdScattered[i].SetActive(true);
                }
                if (pink)
                {
                    CrowdScattered[0].rectTransform.DOAnchorPos(new Vector2(-600, CrowdScattered[0].rectTransform.anchoredPosition.y), 1).SetEase(Ease.Linear);
                }
                CrowdScattered[1].rectTransform.DOAnchorPos(new Vector2(600, CrowdScattered[1].rectTransform.anchoredPosition.y), 1).SetEase(Ease.Linear);
                CrowdScattered[2].rectTransform.DOAnchorPos(new Vector2(600, CrowdScattered[2].rectTransform.anchoredPosition.y), 1).SetEase(Ease.Linear);
                CrowdScattered[3].rectTransform.DOAnchorPos(new Vector2(-600, CrowdScattered[3].rectTransform.anchoredPosition.y), 1).SetEase(Ease.Linear);
            });
        }

        /// <summary>
        /// After the base call, waitTime is set to 0 to stop the wind. "Dusty" plays the completion
        /// sequence, shows Dusty at 4 s, hides the sequence and scatters Panel1CrowdScattered at 5
        /// s, then opens result 20 at 7 s. "BigMomTired" opens result 19 after 2 s, and "BoyWater"
        /// opens result 15 after 3 s. Each branch records a different mission-ten collectible.
        /// </summary>
        public override void DoFail(string operationName)
        {
            base.DoFail(operationName);
            waitTime = 0;
            if (operationName == "Dusty")
            {
                missComplete.Complete();
                CoroutineManager.Instance.DelayStart(4, () =>
                {
                    Dusty.Show();
                });

                CoroutineManager.Instance.DelayStart(5, () =>
                {
                    missComplete.gameObject.SetActive(false);
                    for (int i = 0; i < Panel1CrowdScattered.Length; i++)
                    {
                        Panel1CrowdScattered[i].SetActive(true);
                    }
                    SoundManager.Instance.PlayEffect(SoundName.effect_BigmomPain);
                    Panel1CrowdScattered[0].rectTransform.DOAnchorPos(new Vector2(600, Panel1CrowdScattered[0].rectTransform.anchoredPosition.y), 1.5f).SetEase(Ease.Linear);
                    Panel1CrowdScattered[1].rectTransform.DOAnchorPos(new Vector2(600, Panel1CrowdScattered[1].rectTransform.anchoredPosition.y), 1.5f).SetEase(Ease.Linear);
                    Panel1CrowdScattered[2].rectTransform.DOAnchorPos(new Vector2(-600, Panel1CrowdScattered[2].rectTransform.anchoredPosition.y), 1.5f).SetEase(Ease.Linear);
                    Panel1CrowdScattered[3].rectTransform.DOAnchorPos(new Vector2(-600, Panel1CrowdScattered[3].rectTransform.anchoredPosition.y), 1.5f).SetEase(Ease.Linear);

                });

                CoroutineManager.Instance.DelayStart(7, () =>
                {
                    Window_Result.Fail(20);
                });
                AddStartCollect(10, 3);

            }
            else if (operationName == "BigMomTired")
            {
                BoyleBuried.SetActive(true);
                SoilPit.InVisiable();
                Mound.InVisiable();
                SoundManager.Instance.PlayEffect(SoundName.effect_BigmomPain);
                CoroutineManager.Instance.DelayStart(2, () =>
                {
                    Window_Result.Fail(19);
                });
                AddStartCollect(10, 2);
            }
            else if (operationName == "BoyWater")
            {
                FailAnim();
                CoroutineManager.Instance.DelayStart(1, () =>
                {
                    WaterSpray[0].SetActive(false);
                    WaterSpray[1].SetActive(true);
                });
                CoroutineManager.Instance.DelayStart(3, () =>
                {
                    Window_Result.Fail(15);
                });
                AddStartCollect(10, 1);
            }
        }

        /// <summary>
        /// The result window opens six seconds after the completion sequence starts.
        /// </summary>
        public override void Succ()
        {
            base.Succ();
            waitTime = 0;
            missComplete.Complete();
            CoroutineManager.Instance.DelayStart(6, () =>
            {
                Window_Result.Succ();
            });
        }
    }
}
