/*
 * Runs a scene where clicking the radio either succeeds or fails, depending on whether the ball
 * was kicked first. Start starts the note floaters and builds a paused, reusable basketball
 * sequence. Btn_Move pans the Move container between two positions. Btn_Kickout sets the
 * "BasketballKickout" operation, and Btn_Radio reads it to pick Succ or DoFail("RadioBreak"). Both
 * outcomes open with the same music, notes, runner and dancers. The fail path then replays the
 * stored sequence so the ball breaks the radio, and opens the fail result window.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BRAVOLIO
{
    public class Mission2 : MissionBase
    {
        public Image[] Notes;
        public Person PeopleRun;
        public Image[] PeopleDance;
        public Image[] PeopleSpeechless;
        public RectTransform Move;
        public Image Left;
        public Image Right;

        public Animator BoyAnim;
        public Image Radio;
        public Image RadioBreak;
        public Image RadioBreakEffect;
        public Image RadioBasketball;

        public Image[] BoyAction;
        public Image BoyVectory;
        public Image BigMomKicked;
        public Image ChaseBall;

        /// <summary>
        /// Built once in Start. SetAutoKill(false) keeps it alive after it finishes so DoFail can
        /// Restart it, and Pause stops it from playing when the scene opens.
        /// </summary>
        private Sequence m_Tween;

        void Start()
        {
            NotesFly(Notes[0].rectTransform, 30, 60, 2);
            NotesFly(Notes[1].rectTransform, 25, 50, 3);
            NotesFly(Notes[2].rectTransform, 15, 40, 2);

            // The sequence lasts 1.2 s. The ball spins 359 degrees added to its current angle the
            // whole time. It slides to (-205,-105) by 0.2 s, makes one jump 75 high to (24,-163)
            // by 0.7 s, then slides to (130,-163) by 1.2 s.
            m_Tween = DOTween.Sequence()
                .Insert(0, RadioBasketball.rectTransform.DOLocalRotate(new Vector3(0, 0, 359), 1.2f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear))
                .Insert(0, RadioBasketball.rectTransform.DOAnchorPos(new Vector2(-205, -105), 0.2f, false).SetEase(Ease.Linear))
                .Insert(0.2f, RadioBasketball.rectTransform.DOJumpAnchorPos(new Vector2(24, -163), 75, 1, 0.5f, false).SetEase(Ease.Linear))
                .Insert(0.7f, RadioBasketball.rectTransform.DOAnchorPos(new Vector2(130, -163), 0.5f, false).SetEase(Ease.Linear))
                .SetAutoKill(false)
                .Pause();
        }

        /// <summary>
        /// 0：左移 1：右移
        /// </summary>
        public void Btn_Move(int index)
        {
            // Index 0 pans Move to x -485 and 1 pans to x 220, each over 1 s. Any other index does
            // nothing. Raycasts on the shared floating background are on only during the pan. The
            // arrow for the other side is hidden at the start, and this side's arrow appears only
            // in OnComplete.
            switch (index)
            {
                case 0:
                    UIRoot.Instance.m_FloatingBg.raycastTarget = true;
                    Right.SetActive(false);
                    Move.DOAnchorPos(new Vector2(-485, 0), 1).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        UIRoot.Instance.m_FloatingBg.raycastTarget = false;
                        Left.SetActive(true);
                    });
                    break;
                case 1:
                    UIRoot.Instance.m_FloatingBg.raycastTarget = true;
                    Left.SetActive(false);
                    Move.DOAnchorPos(new Vector2(220, 0), 1).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        UIRoot.Instance.m_FloatingBg.raycastTarget = false;
                        Right.SetActive(true);
                    });
                    break;
            }
        }

        /// <summary>
        /// 点击音响
        /// </summary>
        public void Btn_Radio()
        {
            // The flag is set only by Btn_Kickout, so a radio click before the kick always takes
            // the fail path.
            if (GameDataManager.GetOperation("BasketballKickout"))
            {
                Succ();
                return;
            }
            DoFail("RadioBreak");
        }

        /// <summary>
        /// 点击足球
        /// </summary>
        public void Btn_Kickout()
        {
            // Touch stays locked through the whole kick sequence and is released only when the
            // boy's run ends, about 2.8 s later.
            ScreenTouch(true);
            Left.SetActive(false);
            GameDataManager.SetOperation("BasketballKickout");

            //停止边摇边指着前面的动画
            BoyAnim.enabled = false;
            //禁用足球
            ChaseBall.raycastTarget = false;

            // Either pose 0 or pose 3 may be showing. The active one is hidden and reparented
            // under Move, which keeps its world position, so its localPosition is now in Move's
            // space. That position is copied to poses 1 and 2 so they appear on the same spot. If
            // neither pose is active, poses 1 and 2 keep their old positions and pose 1 is not
            // shown.
            if (BoyAction[0].isActiveAndEnabled)
            {
                BoyAction[0].SetActive(false);
                BoyAction[0].rectTransform.SetParent(Move);
                Vector3 pos = BoyAction[0].rectTransform.localPosition;
                BoyAction[1].rectTransform.localPosition = BoyAction[2].rectTransform.localPosition = pos;
                //跑到害怕的动作出现
                BoyAction[1].SetActive(true);
            }
            else if (BoyAction[3].isActiveAndEnabled)
            {
                BoyAction[3].SetActive(false);
                BoyAction[3].rectTransform.SetParent(Move);
                Vector3 pos = BoyAction[3].rectTransform.localPosition;
                BoyAction[1].rectTransform.localPosition = BoyAction[2].rectTransform.localPosition = pos;
                BoyAction[1].SetActive(true);
            }
            SoundManager.Instance.PlayEffect(SoundName.effect_ManSurprised);
            BigMomKicked.SetActive(true);
            // After 0.1 s the ball is parented under the kicked image so it moves along with that
            // image's 1.3 s slide.
            CoroutineManager.Instance.DelayStart(0.1f, () =>
            {
                ChaseBall.rectTransform.SetParent(BigMomKicked.rectTransform);
            });
            //足球运动到大妈位置
            BigMomKicked.rectTransform.DOAnchorPos(new Vector2(-140, -160), 1.3f).SetEase(Ease.Linear).OnComplete(() =>
            {
                //大脚爆头的图片消失，害怕的动作消失，原地待机的动作出现
                BigMomKicked.SetActive(false);
                // After the 1.3 s move and a further 0.3 s, pose 1 is swapped for pose 2. Pose 2
                // runs to (-150,-160) over 1.2 s, then hides, touch is released and Left returns.
                CoroutineManager.Instance.DelayStart(0.3f, () =>
                {
                    BoyAction[1].SetActive(false);
                    BoyAction[2].SetActive(true);
                    BoyAction[2].GetComponent<Person>().DoRun(new Vector2(-150, -160), 1.2f, () =>
                    {
                        BoyAction[2].SetActive(false);
                        ScreenTouch(false);
                        Left.SetActive(true);
                    });
                });
            });
        }

        /// <summary>
        /// Times from the call: music and notes at 0 s, runner at 1 s, ball sequence at 5 s, radio
        /// breaks at 5.2 s, crowd turns speechless at 5.7 s, pan at 7.2 s, fail window at 10 s.
        /// Nested DelayStart delays count from when their enclosing callback runs.
        /// </summary>
        public override void DoFail(string operationName)
        {
            base.DoFail(operationName);
            if (operationName == "RadioBreak")
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_Dance);
                for (int i = 0; i < Notes.Length; i++)
                {
                    Notes[i].Show();
                }

                CoroutineManager.Instance.DelayStart(1f, () =>
                {
                    PeopleRun.SetActive(true);
                    // The runner keeps its current y and only moves to x -220 over 1.5 s. The
                    // dancers appear when the run ends.
                    PeopleRun.DoRun(new Vector2(-220, PeopleRun.GetComponent<RectTransform>().anchoredPosition.y), 1.5f, () =>
                    {
                        PeopleRun.SetActive(false);
                        for (int i = 0; i < PeopleDance.Length; i++)
                        {
                            PeopleDance[i].SetActive(true);
                        }
                    });
                });

                CoroutineManager.Instance.DelayStart(5f, () =>
                {
                    Left.SetActive(false);
                    Right.SetActive(false);
                    RadioBasketball.SetActive(true);
                    // The impact 0.2 s later lines up with the end of the sequence's first 0.2 s
                    // slide.
                    m_Tween.Restart(true);
                    BoyVectory.SetActive(true);
                    BoyAnim.gameObject.SetActive(false);

                    DelayStart(0.2f, () =>
                    {
                        SoundManager.Instance.PlayEffect(SoundName.effect_Impact);

                        for (int i = 0; i < Notes.Length; i++)
                        {
                            Notes[i].SetActive(false);
                        }
                        Radio.SetActive(false);
                        RadioBreak.SetActive(true);
                        RadioBreakEffect.SetActive(true);

                        DelayStart(0.5f, () =>
                        {
                            RadioBreakEffect.SetActive(false);
                            RadioBasketball.SetActive(false);
                            for (int i = 0; i < PeopleDance.Length; i++)
                            {
                                PeopleDance[i].SetActive(false);
                            }
                            for (int i = 0; i < PeopleSpeechless.Length; i++)
                            {
                                PeopleSpeechless[i].SetActive(true);
                            }
                        });

                        DelayStart(2f, () =>
                        {
                            Move.DOAnchorPos(new Vector2(-485, 0), 1).SetEase(Ease.Linear);
                        });
                    });

                    DelayStart(5, () =>
                    {
                        Window_Result.Fail(0);
                    });
                });

                // These run at once when DoFail is called, not after the delayed animations.
                AddStartCollect(2, 1);
                GameDataManager.SaveSetting("M2Fail", "1");
            }
        }

        /// <summary>
        /// This path repeats the fail path's first second: music, notes, then runner and dancers.
        /// It has no radio break. Touch is locked here and not released before the success window
        /// opens at 6 s.
        /// </summary>
        public override void Succ()
        {
            base.Succ();

            ScreenTouch(true);
            SoundManager.Instance.PlayEffect(SoundName.effect_Dance);
            for (int i = 0; i < Notes.Length; i++)
            {
                Notes[i].Show();
            }

            CoroutineManager.Instance.DelayStart(1f, () =>
            {
                PeopleRun.SetActive(true);
                PeopleRun.DoRun(new Vector2(-220, PeopleRun.GetComponent<RectTransform>().anchoredPosition.y), 1.5f, () =>
                {
                    PeopleRun.SetActive(false);
                    for (int i = 0; i < PeopleDance.Length; i++)
                    {
                        PeopleDance[i].SetActive(true);
                    }
                });
            });

            CoroutineManager.Instance.DelayStart(6f, () =>
            {
                Window_Result.Succ();
            });
        }
    }
}
