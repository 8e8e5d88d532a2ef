/*
 * Runs one story mission scene as a chain of item-on-target taps that share progress through
 * GameDataManager operation flags. Using the clothes item on the fighters swaps them to their
 * second sprite set. Using one item on BigMom moves the People group into place and sets
 * "BigMomTaiJiFu". Using another on People starts the Anim coroutine, which throws the group along
 * Path, sends the fighters running and sets "FightersRun". Btn_Rideo checks only that last flag:
 * with it the scene plays Succ, and without it DoFail plays a kick animation whose sprites depend
 * on whether "BigMomTaiJiFu" was set.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BRAVOLIO
{
    public class Mission22 : MissionBase
    {
        /// <summary>
        /// Btn_Move tweens this between anchored x 0 and x -640, so the scene pans one screen width
        /// in either direction.
        /// </summary>
        public RectTransform Move;
        public Image Left;
        public Image Right;
        public Image Sword;
        public Image PutoutClothes;
        /// <summary>
        /// Two waypoints for People's flight in Anim, filled in Start; DOLocalPath moves from the
        /// current local position through both in order.
        /// </summary>
        private Vector3[] Path = new Vector3[2];
        /// <summary>
        /// Fighters and FightersWithout are two alternative sprite sets for the same fighters.
        /// Btn_Fighters swaps the first for the second, and DoFail checks
        /// Fighters[0].isActiveAndEnabled to tell which set is on screen.
        /// </summary>
        public PlayFrameBySprites[] Fighters;
        public PlayFrameBySprites[] FightersWithout;
        public Image[] FightersSurprise;
        /// <summary>
        /// Anim indexes elements 0 to 2 directly, so this needs at least three entries.
        /// </summary>
        public Person[] FightersRun;
        /// <summary>
        /// Pose sprites picked by fixed index: 0 is hidden whenever another pose takes over, 7 is
        /// used by Anim and Succ, and DoFail uses 1 to 6, so at least eight entries are needed.
        /// </summary>
        public Image[] BigMom;
        public Image[] BigMomImages;
        public RectTransform People;
        public Image[] PeopleStand;
        public Image[] PeopleClothes;
        public Image[] PeopleFly;
        public Image[] Notes;
        //奔跑的大婶
        public Person PeopleRun;
        public Image[] PeopleDance;

        private void Start()
        {
            Path[0] = new Vector3(-320f, 15f);
            Path[1] = new Vector3(-500f, -75f);

            // Indexes Notes 0 to 2 directly, so the array needs at least three notes, while Succ
            // shows every note in it.
            NotesFly(Notes[0].rectTransform, 30f, 60f, 2);
            NotesFly(Notes[1].rectTransform, 25f, 50f, 3);
            NotesFly(Notes[2].rectTransform, 15f, 40f, 2);
        }

        /// <summary>
        /// Index 0 hides Right, pans to x -640 and then shows Left; index 1 reverses this. Any
        /// other index does nothing. Each button appears only after the one-second pan has
        /// finished.
        /// </summary>
        public void Btn_Move(int index)
        {
            switch (index)
            {
                case 0:
                    // The floating background catches raycasts while the tween runs and is
                    // released in OnComplete; if the tween is killed first, it stays on.
                    UIRoot.Instance.m_FloatingBg.raycastTarget = true;
                    Right.SetActive(false);
                    Move.DOAnchorPos(new Vector2(-640f, 0), 1).SetEase(Ease.Linear).OnComplete(delegate
                    {
                        UIRoot.Instance.m_FloatingBg.raycastTarget = false;
                        Left.SetActive(true);
                    });
                    break;
                case 1:
                    UIRoot.Instance.m_FloatingBg.raycastTarget = true;
                    Left.SetActive(false);
                    Move.DOAnchorPos(new Vector2(0, 0), 1).SetEase(Ease.Linear).OnComplete(delegate
                    {
                        UIRoot.Instance.m_FloatingBg.raycastTarget = false;
                        Right.SetActive(true);
                    });
                    break;
            }
        }

        public void Btn_Rideo()
        {
            // Succeeds only once Anim has run to its end, because "FightersRun" is set only on
            // Anim's last line.
            if (GameDataManager.GetOperation("FightersRun"))
            {
                Succ();
                return;
            }
            DoFail("BigMomBeKicked");
        }

        public void Btn_BigMom()
        {
            // Sets "BigMomTaiJiFu", which DoFail reads later to choose between its two sets of
            // kick sprites.
            if (Bag.IsSelect("M22LaoRenLianGongFu"))
            {
                Bag.UseItem();
                GameDataManager.SetOperation("BigMomTaiJiFu");

                BigMomImages[0].SetActive(false);
                BigMomImages[1].SetActive(true);
                ScreenTouch(true);
                // Input is blocked with ScreenTouch only for this one-second move of the People
                // group.
                People.DOAnchorPos(new Vector2(-90f, -75), 1).SetEase(Ease.Linear).OnComplete(delegate
                {
                    ScreenTouch(false);
                });
            }
            else if (Bag.IsSelect("M22TaiJiJian"))
            {
                Bag.UseItem();
                // This flag is never read in this class; the branch ends at once in the
                // "BigMomSword" failure.
                GameDataManager.SetOperation("BigMomTaiJiJian");

                DoFail("BigMomSword");
            }
        }

        public void Btn_People()
        {
            if (Bag.IsSelect("M22LianGongFu"))
            {
                Bag.UseItem();
                // The standing sprites are swapped for the changed-clothes sprites before Anim
                // hides those in turn and shows the flying ones.
                for (int t = 0; t < PeopleStand.Length; t++)
                {
                    PeopleStand[t].SetActive(false);
                }
                for (int t = 0; t < PeopleClothes.Length; t++)
                {
                    PeopleClothes[t].SetActive(true);
                }
                // The coroutine is started by name, so renaming Anim without changing this string
                // stops the sequence from running, with no compile error.
                StartCoroutine("Anim");
            }
        }

        /// <summary>
        /// Timeline with input blocked: BigMom switches to pose 7 and slides for 0.5s. At 1s People
        /// swap to flying sprites and follow Path for 1.5s. At 2.5s the fighters show surprise. At
        /// 3s they run for 1.5s. At 4.5s input comes back and "FightersRun" is set.
        /// </summary>
        IEnumerator Anim()
        {
            ScreenTouch(true);

            BigMom[0].SetActive(false);
            BigMom[7].SetActive(true);
            BigMom[7].rectTransform.DOAnchorPos(new Vector2(75, -75), 0.5f).SetEase(Ease.Linear);
            SoundManager.Instance.PlayEffect(SoundName.effect_BigmomRough);

            yield return new WaitForSeconds(1f);
            SoundManager.Instance.PlayEffect(SoundName.effect_惨叫);
            for (int f = 0; f < PeopleClothes.Length; f++)
            {
                PeopleClothes[f].SetActive(false);
            }
            for (int f = 0; f < PeopleFly.Length; f++)
            {
                PeopleFly[f].SetActive(true);
            }

            // The 1.5s wait below matches this tween, so the fighters react just as People reach
            // the last waypoint.
            People.DOLocalPath(Path, 1.5f, PathType.Linear).SetEase(Ease.Linear);
            yield return new WaitForSeconds(1.5f);

            SoundManager.Instance.PlayEffect(SoundName.effect_ManSurprised);
            for (int t = 0; t < FightersWithout.Length; t++)
            {
                FightersWithout[t].gameObject.SetActive(false);
            }
            for (int t = 0; t < FightersSurprise.Length; t++)
            {
                FightersSurprise[t].gameObject.SetActive(true);
            }

            yield return new WaitForSeconds(0.5f);
            for (int t = 0; t < FightersSurprise.Length; t++)
            {
                FightersSurprise[t].gameObject.SetActive(false);
            }
            for (int t = 0; t < FightersRun.Length; t++)
            {
                FightersRun[t].gameObject.SetActive(true);
            }
            // Each fighter runs 600 units left of where it stands, keeping its y. For example,
            // anchored (120, -40) runs to (-480, -40) over 1.5s, the same as the wait below.
            FightersRun[0].DoRun(new Vector2(FightersRun[0].m_RectTransform.anchoredPosition.x - 600f, FightersRun[0].m_RectTransform.anchoredPosition.y), 1.5f, delegate
            {

            });
            FightersRun[1].DoRun(new Vector2(FightersRun[1].m_RectTransform.anchoredPosition.x - 600f, FightersRun[1].m_RectTransform.anchoredPosition.y), 1.5f, delegate
            {

            });
            FightersRun[2].DoRun(new Vector2(FightersRun[2].m_RectTransform.anchoredPosition.x - 600f, FightersRun[2].m_RectTransform.anchoredPosition.y), 1.5f, delegate
            {

            });
            yield return new WaitForSeconds(1.5f);
            ScreenTouch(false);
            // Set only after the full sequence, so pressing Btn_Rideo while the animation is still
            // running still fails.
            GameDataManager.SetOperation("FightersRun");
        }

        /// <summary>
        /// Shows PutoutClothes and swaps every Fighters sprite for its FightersWithout counterpart,
        /// which changes the set that DoFail plays.
        /// </summary>
        public void Btn_Fighters()
        {
            if (Bag.IsSelect("M6HaiBao"))
            {
                GameDataManager.SetOperation("SetM6HaiBao");
                Bag.UseItem();

                PutoutClothes.SetActive(true);
                for (int t = 0; t < Fighters.Length; t++)
                {
                    Fighters[t].gameObject.SetActive(false);
                }
                for (int t = 0; t < FightersWithout.Length; t++)
                {
                    FightersWithout[t].gameObject.SetActive(true);
                }
                SoundManager.Instance.PlayEffect(SoundName.effect_打拳);
            }
        }

        /// <summary>
        /// The same item, used on the man, gives "M22TaiJiJian" to the bag and hides the Sword
        /// image. Btn_BigMom accepts that item.
        /// </summary>
        public override void Btn_Man()
        {
            base.Btn_Man();
            if (Bag.IsSelect("M6HaiBao"))
            {
                Bag.UseItem();
                GameDataManager.SetOperation("SetM6HaiBao");
                Bag.PopAddItem("M22TaiJiJian");

                Sword.Hide();
            }
        }

        /// <summary>
        /// Both failure kinds share one shape. The flag "BigMomTaiJiFu" picks which pair of BigMom
        /// sprites slides in, which fail id is shown and which collect index is added. The fail
        /// window is scheduled four seconds from this call, not from the end of the tweens.
        /// </summary>
        public override void DoFail(string operationName)
        {
            base.DoFail(operationName);

            if (operationName == "BigMomBeKicked")
            {
                BigMom[0].SetActive(false);

                // Without the flag: slide sprite 5, landing sprite 2, fail 47, collect index 1.
                // With it: sprites 6 and 4, fail 48, collect index 2.
                if (!GameDataManager.GetOperation("BigMomTaiJiFu"))
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_BigmomRough);
                    BigMom[5].SetActive(true);
                    BigMom[5].rectTransform.DOAnchorPos(new Vector2(70f, 0), 0.8f).SetEase(Ease.Linear).OnComplete(delegate
                    {
                        SoundManager.Instance.PlayEffect(SoundName.effect_打拳);

                        // Btn_Fighters hides the Fighters set, so the FightersWithout set is
                        // played when that swap has happened.
                        if (Fighters[0].isActiveAndEnabled)
                        {
                            for (int t = 0; t < Fighters.Length; t++)
                            {
                                Fighters[t].Play();
                            }
                        }
                        else
                        {
                            for (int t = 0; t < FightersWithout.Length; t++)
                            {
                                FightersWithout[t].Play();
                            }
                        }

                        // Timing: 0.8s slide, 0.2s delay, then a 0.5s tween to (232, -92). BigMom
                        // stops at 1.5s, and the fail window opens 2.5s later.
                        DelayStart(0.2f, delegate
                        {
                            BigMom[5].SetActive(false);
                            BigMom[2].SetActive(true);
                            BigMom[2].rectTransform.DOAnchorPos(new Vector2(232f, -92), 0.5f).SetEase(Ease.Linear);
                        });
                    });

                    DelayStart(4f, delegate
                    {
                        Window_Result.Fail(47);
                    });

                    AddStartCollect(25, 1);
                }
                else
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_BigmomRough);
                    BigMom[6].SetActive(true);
                    BigMom[6].rectTransform.DOAnchorPos(new Vector2(70f, 0), 0.8f).SetEase(Ease.Linear).OnComplete(delegate
                    {
                        SoundManager.Instance.PlayEffect(SoundName.effect_打拳);

                        if (Fighters[0].isActiveAndEnabled)
                        {
                            for (int t = 0; t < Fighters.Length; t++)
                            {
                                Fighters[t].Play();
                            }
                        }
                        else
                        {
                            for (int t = 0; t < FightersWithout.Length; t++)
                            {
                                FightersWithout[t].Play();
                            }
                        }

                        DelayStart(0.2f, delegate
                        {
                            BigMom[6].SetActive(false);
                            BigMom[4].SetActive(true);
                            BigMom[4].rectTransform.DOAnchorPos(new Vector2(232f, -92), 0.5f).SetEase(Ease.Linear);
                        });
                    });

                    DelayStart(4f, delegate
                    {
                        Window_Result.Fail(48);
                    });

                    AddStartCollect(25, 2);
                }
            }
            else if (operationName == "BigMomSword")
            {
                BigMom[0].SetActive(false);

                if (!GameDataManager.GetOperation("BigMomTaiJiFu"))
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_BigmomRough);
                    BigMom[1].SetActive(true);
                    BigMom[1].rectTransform.DOAnchorPos(new Vector2(70f, 0), 0.8f).SetEase(Ease.Linear).OnComplete(delegate
                    {
                        SoundManager.Instance.PlayEffect(SoundName.effect_打拳);

                        // In the sword branch the Fighters set always plays, even if Btn_Fighters
                        // has hidden it.
                        for (int t = 0; t < Fighters.Length; t++)
                        {
                            Fighters[t].Play();
                        }

                        DelayStart(0.2f, delegate
                        {
                            BigMom[1].SetActive(false);
                            BigMom[2].SetActive(true);
                            BigMom[2].rectTransform.DOAnchorPos(new Vector2(232f, -92), 0.5f).SetEase(Ease.Linear);
                        });
                    });

                    DelayStart(4f, delegate
                    {
                        Window_Result.Fail(47);
                    });

                    AddStartCollect(25, 1);
                }
                else
                {
                    // With "BigMomTaiJiFu" set, the sword failure uses slide sprite 3 instead of 1
                    // but ends on the same landing sprite 4 as the kick failure.
                    SoundManager.Instance.PlayEffect(SoundName.effect_BigmomRough);
                    BigMom[3].SetActive(true);
                    BigMom[3].rectTransform.DOAnchorPos(new Vector2(70f, 0), 0.8f).SetEase(Ease.Linear).OnComplete(delegate
                    {
                        SoundManager.Instance.PlayEffect(SoundName.effect_打拳);

                        for (int t = 0; t < Fighters.Length; t++)
                        {
                            Fighters[t].Play();
                        }

                        DelayStart(0.2f, delegate
                        {
                            BigMom[3].SetActive(false);
                            BigMom[4].SetActive(true);
                            BigMom[4].rectTransform.DOAnchorPos(new Vector2(232f, -92), 0.5f).SetEase(Ease.Linear);
                        });
                    });

                    DelayStart(4f, delegate
                    {
                        Window_Result.Fail(48);
                    });

                    AddStartCollect(25, 2);
                }
            }
        }

        /// <summary>
        /// Notes appear and PeopleRun runs to (0, 5) for 1.5s. Then the runner and BigMom pose 7
        /// are replaced by the dancing sprites, and the success window opens at 6s.
        /// </summary>
        public override void Succ()
        {
            base.Succ();

            SoundManager.Instance.PlayEffect(SoundName.effect_Dance);
            for (int t = 0; t < Notes.Length; t++)
            {
                Notes[t].Show();
            }
            PeopleRun.DoRun(new Vector2(0f, 5f), 1.5f, delegate
            {

            });
            // This 1.5s delay matches the DoRun duration, so the dancers appear just as the runner
            // arrives.
            DelayStart(1.5f, delegate
            {
                PeopleRun.SetActive(false);
                BigMom[7].SetActive(false);
                for (int t = 0; t < PeopleDance.Length; t++)
                {
                    PeopleDance[t].SetActive(true);
                }
            });

            DelayStart(6f, delegate
            {
                Window_Result.Succ();
            });
        }
    }
}
