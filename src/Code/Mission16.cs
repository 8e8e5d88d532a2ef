/*
 * Runs a mission scene with looping idle tweens started in Start, a prebuilt paused monkey
 * Sequence, and two click counters. The operation flag "SetM16CaoDi" is what makes Btn_Rideo and
 * the second monkey button succeed. Without that flag, Btn_Rideo only plays a one-second swap, and
 * the second monkey button fails with "Bulk". Handing M13XiangJiao to the monkey at index 1 plays
 * the tear-grass and walk animation. GetItem swaps two M16Cao items for M16CaoDi from its second
 * call onwards. A second stone click throws the stone and leads to the "GlassBroken" failure,
 * which runs the GlassAnim coroutine.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BRAVOLIO
{
    public class Mission16 : MissionBase
    {
        public RectTransform Panel;
        public Image[] Notes;
        public Image[] PeopleBanisters;
        public Person[] PeopleTremble;
        public Image PeopleSorrow;
        public Image[] PeoPlePause;
        public Image[] PeoPleDrop;
        public Image[] PeoPleGhost;
        public Image[] PeoPleDance;

        public Image BogMomUnable;
        public Image MonkeyWait;
        public Image MonkeyTearGrass;
        public Image MonkeyMove;
        public Image MonkeyEat;
        public Image MonkeySit;
        public Image MonkeyClickRideo;
        public Image TearLeaves;
        public Image[] TearGrass;
        public Image[] Stone;
        public Image[] GlassBroken;
        public RectTransform[] Other;

        /// <summary>
        /// This field is built once in Start and replayed from Btn_Monkey. SetAutoKill(false) keeps
        /// it alive after its first run.
        /// </summary>
        private Sequence m_Monkey;

        /// <summary>
        /// This counter is incremented only on the first stone click and is never reset. Every
        /// click after that takes the throw path.
        /// </summary>
        private int stoneClicks;
        private int grassPicked;

        private void Start()
        {
            // Each jiggle moves 1 unit right over 0.2 seconds and yoyos back, looping forever
            // (-1). PeopleBanisters needs at least three entries.
            BogMomUnable.rectTransform.DOAnchorPos(new Vector2(BogMomUnable.rectTransform.anchoredPosition.x + 1f, BogMomUnable.rectTransform.anchoredPosition.y), 0.2f).
                SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
            PeopleBanisters[0].rectTransform.DOAnchorPos(new Vector2(PeopleBanisters[0].rectTransform.anchoredPosition.x + 1f, PeopleBanisters[0].rectTransform.anchoredPosition.y), 0.2f)
             .SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
            PeopleBanisters[1].rectTransform.DOAnchorPos(new Vector2(PeopleBanisters[1].rectTransform.anchoredPosition.x + 1f, PeopleBanisters[1].rectTransform.anchoredPosition.y), 0.2f)
            .SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
            PeopleBanisters[2].rectTransform.DOAnchorPos(new Vector2(PeopleBanisters[2].rectTransform.anchoredPosition.x + 1f, PeopleBanisters[2].rectTransform.anchoredPosition.y), 0.2f)
            .SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);

            // Notes needs at least three entries.
            NotesFly(Notes[0].rectTransform, 30f, 60f, 2f);
            NotesFly(Notes[1].rectTransform, 25f, 50f, 3f);
            NotesFly(Notes[2].rectTransform, 15f, 40f, 2f);

            // Timeline: from 0 to 1 second, move to x 600 at the y read here, then reset the scale
            // to 1; from 1.0 to 1.2 seconds, move to (600, -170); from 1.2 to 1.7 seconds, move to
            // (220, -170). The 1.7-second total matches the DelayStart(1.7f) in Btn_Monkey.
            m_Monkey = DOTween.Sequence()
               .Insert(0f, MonkeyMove.rectTransform.DOAnchorPos(new Vector2(600f, MonkeyMove.rectTransform.anchoredPosition.y), 1f).SetEase(Ease.Linear).OnComplete(() =>
               {
                   MonkeyMove.rectTransform.localScale = new Vector2(1f, 1f);
               }
               ))
               .Insert(1.0f, MonkeyMove.rectTransform.DOAnchorPos(new Vector2(600f, -170f), 0.2f).SetEase(Ease.Linear))
               .Insert(1.2f, MonkeyMove.rectTransform.DOAnchorPos(new Vector2(220f, -170f), 0.5f).SetEase(Ease.Linear))
               .SetAutoKill(false)
               .Pause();
        }

        public void Btn_Rideo()
        {
            if (GameDataManager.GetOperation("SetM16CaoDi"))
            {
                Succ();
            }
            else
            {
                // Input is blocked while PeopleBanisters[0] and BogMomUnable are swapped for one
                // second. Both are restored in the callback.
                ScreenTouch(true);
                PeopleBanisters[0].InVisiable();
                BogMomUnable.Visiable();
                DelayStart(1f, () =>
                {
                    ScreenTouch(false);
                    PeopleBanisters[0].Visiable();
                    BogMomUnable.InVisiable();
                });
            }
        }

        //按钮：猴子
        public void Btn_Monkey(int index)
        {
            if (index == 1)
            {
                if (Bag.IsSelect("M13XiangJiao"))
                {
                    // Index 1 is the waiting monkey. The item is used up and SetM13XiangJiao is
                    // recorded before the animation starts.
                    Bag.UseItem();
                    GameDataManager.SetOperation("SetM13XiangJiao");
                    ScreenTouch(true);
                    MonkeyWait.SetActive(false);
                    MonkeyTearGrass.SetActive(true);
                    TearLeaves.SetActive(true);
                    // The steps run at 1 second (grass shown, walk sequence played), 2.7 seconds
                    // (input released, eating image shown) and 3.2 seconds (sitting image shown).
                    DelayStart(1f, () =>
                    {
                        MonkeyTearGrass.SetActive(false);
                        TearLeaves.SetActive(false);
                        for (int i = 0; i < TearGrass.Length; i++)
                        {
                            TearGrass[i].SetActive(true);
                        }
                        MonkeyMove.SetActive(true);
                        m_Monkey.Play();
                        DelayStart(1.7f, () =>
                        {
                            ScreenTouch(false);
                            MonkeyMove.SetActive(false);
                            MonkeyEat.SetActive(true);
                            DelayStart(0.5f, () =>
                            {
                                MonkeyEat.SetActive(false);
                                MonkeySit.SetActive(true);
                            });
                        });
                    });
                }
            }
            else if (index == 2)
            {
                // Index 2 is the sitting monkey. Using the same item here ends the mission, and
                // the SetM16CaoDi flag decides between success and the "Bulk" failure.
                if (Bag.IsSelect("M13XiangJiao"))
                {
                    Bag.UseItem();
                    MonkeySit.SetActive(false);
                    MonkeyClickRideo.SetActive(true);
                    if (GameDataManager.GetOperation("SetM16CaoDi"))
                    {
                        Succ();
                    }
                    else
                    {
                        DoFail("Bulk");
                    }
                }
            }
        }

        //按钮：石头
        public void Btn_Stone()
        {
            // DOComplete jumps any running shake on Stone[0] to its end before the click is
            // handled.
            Stone[0].rectTransform.DOComplete();
            if (stoneClicks > 0)
            {
                ScreenTouch(true);
                Stone[0].SetActive(false);
                Stone[1].SetActive(true);
                // Over 0.8 seconds, the thrown stone adds 180 degrees of local z rotation while
                // moving to (12, -96). The failure starts when the move completes, and input stays
                // blocked until then.
                Stone[1].rectTransform.DOLocalRotate(new Vector3(0, 0, 180), 0.8f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear);
                Stone[1].rectTransform.DOAnchorPos(new Vector2(12, -96f), 0.8f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    DoFail("GlassBroken");
                });
            }
            else
            {
                stoneClicks++;
                // The first click only shakes the stone: duration 2 seconds, strength 5, vibrato
                // 4, randomness 2.
                Stone[0].rectTransform.DOShakeAnchorPos(2f, 5, 4, 2);
            }
        }

        public void GetItem()
        {
            // Example: the first call only sets the count to 1. The second call sets it to 2 and,
            // after 0.6 seconds, deletes two M16Cao items and adds M16CaoDi. Every later call
            // schedules the same swap again.
            grassPicked++;
            if (grassPicked > 1)
            {
                DelayStart(0.6f, () =>
                {
                    Bag.DeleteItem("M16Cao");
                    Bag.DeleteItem("M16Cao");
                    Bag.PopAddItem("M16CaoDi");
                });
            }
        }

        /// <summary>
        /// Timeline: 0 seconds, first crack shown; 0.5 seconds, sound, crack images swapped,
        /// shards, stone and Other falling to y -900 over 1 second, people paused; 2 seconds,
        /// ghosts and falling people with a scream; 3 seconds, ghosts fall until 4 seconds.
        /// GlassBroken needs at least four entries.
        /// </summary>
        private IEnumerator GlassAnim()
        {
            GlassBroken[0].SetActive(true);
            yield return new WaitForSeconds(.5f);
            SoundManager.Instance.PlayEffect(SoundName.effect_GlassBroken);
            GlassBroken[0].SetActive(false);
            GlassBroken[1].SetActive(false);
            GlassBroken[2].SetActive(true);
            GlassBroken[3].SetActive(true);
            GlassBroken[2].rectTransform.DOAnchorPos(new Vector2(GlassBroken[2].rectTransform.anchoredPosition.x, -900f), 1f);
            for (int i = 0; i < PeopleBanisters.Length; i++)
            {
                PeopleBanisters[i].SetActive(false);
            }
            for (int i = 0; i < PeoPlePause.Length; i++)
            {
                PeoPlePause[i].SetActive(true);
            }
            Stone[1].rectTransform.DOAnchorPos(new Vector2(12, -900f), 1f).SetEase(Ease.Linear);
            for (int i = 0; i < Other.Length; i++)
            {
                Other[i].DOAnchorPos(new Vector2(Other[i].anchoredPosition.x, -900f), 1f).SetEase(Ease.Linear);
            }
            yield return new WaitForSeconds(1.5f);
            for (int i = 0; i < PeoPlePause.Length; i++)
            {
                PeoPlePause[i].SetActive(false);
            }
            for (int i = 0; i < PeoPleGhost.Length; i++)
            {
                PeoPleGhost[i].SetActive(true);
            }
            SoundManager.Instance.PlayEffect(SoundName.effect_惨叫);
            for (int i = 0; i < PeoPleDrop.Length; i++)
            {
                PeoPleDrop[i].SetActive(true);
                PeoPleDrop[i].rectTransform.DOAnchorPos(new Vector2(PeoPleDrop[i].rectTransform.anchoredPosition.x, -900f), 1f);
            }
            yield return new WaitForSeconds(1f);
            for (int i = 0; i < PeoPleGhost.Length; i++)
            {
                PeoPleGhost[i].rectTransform.DOAnchorPos(new Vector2(PeoPleGhost[i].rectTransform.anchoredPosition.x, -900f), 1f);
            }
        }

        public override void DoFail(string operationName)
        {
            base.DoFail(operationName);
            if (operationName == "Bulk")
            {
                // The three PeopleTremble runs each take 1.5 seconds. At 1.5 seconds the trembling
                // images give way to PeopleSorrow, and the fail window opens at 3 seconds.
                // PeopleTremble needs at least three entries.
                for (int i = 0; i < Notes.Length; i++)
                {
                    Notes[i].Show();
                }
                for (int i = 0; i < PeopleBanisters.Length; i++)
                {
                    PeopleBanisters[i].SetActive(false);
                }
                for (int i = 0; i < PeopleTremble.Length; i++)
                {
                    PeopleTremble[i].SetActive(true);
                }
                PeopleTremble[0].DoRun(new Vector2(-50f, -41f), 1.5f);
                PeopleTremble[1].DoRun(new Vector2(23f, 12f), 1.5f);
                PeopleTremble[2].DoRun(new Vector2(122f, -28f), 1.5f);
                DelayStart(1.5f, () =>
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_BigmomPain);
                    for (int i = 0; i < PeopleTremble.Length; i++)
                    {
                        PeopleTremble[i].SetActive(false);
                    }
                    PeopleSorrow.SetActive(true);
                });
                DelayStart(3f, () =>
                {
                    Window_Result.Fail(29);
                });
                AddStartCollect(16, 1);
            }
            else if (operationName == "GlassBroken")
            {
                // The coroutine is started by name, so this string must match the method name
                // GlassAnim exactly. Its last tween ends at 4 seconds, one second before the fail
                // window at 5 seconds.
                StartCoroutine("GlassAnim");
                DelayStart(5f, () =>
                {
                    Window_Result.Fail(28);
                });
                AddStartCollect(16, 2);
            }
        }

        public override void Succ()
        {
            base.Succ();
            // The dance sound and notes start immediately. The dancers replace PeopleBanisters at
            // 1 second, and the success window waits until 4 seconds.
            SoundManager.Instance.PlayEffect(SoundName.effect_Dance);
            for (int i = 0; i < Notes.Length; i++)
            {
                Notes[i].Show();
            }
            DelayStart(1f, () =>
            {
                for (int i = 0; i < PeopleBanisters.Length; i++)
                {
                    PeopleBanisters[i].SetActive(false);
                }
                for (int i = 0; i < PeoPleDance.Length; i++)
                {
                    PeoPleDance[i].SetActive(true);
                }
            });
            DelayStart(4f, () =>
            {
                Window_Result.Succ();
            });
        }
    }
}
