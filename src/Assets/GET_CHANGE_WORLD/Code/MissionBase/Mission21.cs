/*
 * Runs one puzzle scene in which clicks on scene objects, combined with the item selected in the
 * bag, either move the story forward or end it in a failure animation. Two flags kept through
 * GameDataManager, "VendorAway" and then "BoyAway", gate the progress. Btn_Bag turns M21WuRenJI
 * into M21XiangJiao, Btn_Vendors spends M21XiangJiao to set VendorAway, a second vendor click runs
 * Anim to set BoyAway, and only then does Btn_Rideo call Succ. Every other path goes through
 * DoFail, which plays a branch-specific sequence before the result window opens.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BRAVOLIO
{
    public class Mission21 : MissionBase
    {
        public Image[] Notes;
        public Image[] Noise;
        public MissComplete missComplete;
        public RectTransform Move;
        public Image Left;
        public Image Right;
        public Image TestPlane;
        public Image BigMom;
        public Image BigMomPlay;
        public Image BigMomSit;
        public Image SignalWave;
        public Image BigMomRob;
        public Image BigMomScard;
        public Image[] BigMomFailPlane;
        public RectTransform PlaneChase;
        public Person BigMomEscape;
        public RectTransform PlanePick;
        public Image[] BagPick;
        public Image[] Boy;
        public Image[] Vendors;
        public Image[] HideImages;

        /// <summary>
        /// Waypoints for TestPlane's looping flight, filled in Start; the last point is not the
        /// first, so each loop restarts from Path[0].
        /// </summary>
        Vector3[] Path = new Vector3[8];
        void Start()
        {
            // Notes and Noise get the same three argument sets index by index, so each pair moves
            // alike.
            NotesFly(Notes[0].rectTransform, 30, 60, 2);
            NotesFly(Notes[1].rectTransform, 25, 50, 3);
            NotesFly(Notes[2].rectTransform, 15, 40, 2);

            NotesFly(Noise[0].rectTransform, 30, 60, 2);
            NotesFly(Noise[1].rectTransform, 25, 50, 3);
            NotesFly(Noise[2].rectTransform, 15, 40, 2);

            Path[0] = new Vector3(-111, 5);
            Path[1] = new Vector3(-380, 40);
            Path[2] = new Vector3(-230, 120);
            Path[3] = new Vector3(-100, 195);
            Path[4] = new Vector3(80, 195);
            Path[5] = new Vector3(225, 115);
            Path[6] = new Vector3(337, 50);
            Path[7] = new Vector3(95, 5);

            // One pass over the eight points takes 4 seconds at constant speed; -1 repeats it for
            // as long as the tween lives.
            TestPlane.rectTransform.DOLocalPath(Path, 4, PathType.Linear, PathMode.Full3D).SetLoops(-1).SetEase(Ease.Linear);
        }

        /// <summary>
        /// Pans the scene between two views: index 0 slides Move to x = -640 and then offers Left,
        /// index 1 slides it back to 0 and then offers Right; any other index does nothing.
        /// </summary>
        public void Btn_Move(int index)
        {
            switch (index)
            {
                case 0:
                    {
                        // The floating background catches raycasts only for the 1-second pan and
                        // is released in OnComplete.
                        UIRoot.Instance.m_FloatingBg.raycastTarget = true;
                        // Hiding the pressed arrow before the tween stops it from being pressed
                        // again mid-pan.
                        Right.SetActive(false);
                        Move.DOAnchorPos(new Vector2(-640, 0), 1).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            UIRoot.Instance.m_FloatingBg.raycastTarget = false;
                            Left.SetActive(true);
                        });
                        break;
                    }
                case 1:
                    {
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
        }

        /// <summary>
        /// Succeeds only once Anim has set BoyAway; before that the click ends the mission through
        /// the BigMomEscape failure.
        /// </summary>
        public void Btn_Rideo()
        {
            if (GameDataManager.GetOperation("BoyAway"))
            {
                Succ();
            }
            else
            {
                DoFail("BigMomEscape");
            }
        }

        /// <summary>
        /// Each of the two items is used up and leads to its own failure; with neither selected the
        /// click does nothing.
        /// </summary>
        public void Btn_BigMom()
        {
            if (Bag.IsSelect("M21VR"))
            {
                Bag.UseItem(true);
                DoFail("BigMomFailVR");
            }
            else if (Bag.IsSelect("M21WuRenJI"))
            {
                Bag.UseItem(true);
                DoFail("BigMomBoyPK");
            }
        }

        public void Btn_Boy()
        {
            DoFail("TakeOffGlasses");
        }

        /// <summary>
        /// Two chained 1-second tweens: the plane drops to y = 345, the BagPick images swap, then
        /// it rises to y = 760, and only then is M21XiangJiao granted and ScreenTouch released.
        /// </summary>
        public void Btn_Bag()
        {
            if (Bag.IsSelect("M21WuRenJI"))
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_Plane);
                Bag.UseItem(true);
                GameDataManager.SetOperation("SetM21WuRenJI");
                BigMom.SetActive(false);
                BigMomPlay.SetActive(true);
                ScreenTouch(true);
                PlanePick.DOAnchorPos(new Vector2(PlanePick.anchoredPosition.x, 345), 1).SetEase(Ease.Linear).OnComplete(() =>
                {
                    BagPick[0].SetActive(false);
                    BagPick[1].SetActive(true);
                    PlanePick.DOAnchorPos(new Vector2(PlanePick.anchoredPosition.x, 760), 1).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        Bag.GetItem("M21XiangJiao", false);
                        ScreenTouch(false);
                        BigMom.SetActive(true);
                        BigMomPlay.SetActive(false);
                    });
                });
            }
        }

        /// <summary>
        /// Three states: before VendorAway, a click with M21XiangJiao selected sends the vendor
        /// off; after it, a click runs Anim once; after BoyAway as well, the click does nothing.
        /// </summary>
        public void Btn_Vendors()
        {
            if (GameDataManager.GetOperation("VendorAway"))
            {
                if (!GameDataManager.GetOperation("BoyAway"))
                {
                    // The coroutine is started by its name string, so renaming Anim breaks this
                    // call without a compile error.
                    StartCoroutine("Anim");
                }
            }
            else
            {
                // The vendor sound plays on every click before VendorAway, whatever item is
                // selected.
                SoundManager.Instance.PlayEffect(SoundName.effect_商人);
                if (Bag.IsSelect("M21XiangJiao"))
                {
                    Bag.UseItem(true);
                    ScreenTouch(true);
                    Vendors[0].SetActive(false);
                    Vendors[1].SetActive(true);
                    DelayStart(0.8f, () =>
                    {
                        Vendors[1].SetActive(false);
                        Vendors[2].SetActive(true);
                        Vendors[2].rectTransform.DOAnchorPos(new Vector2(400, Vendors[2].rectTransform.anchoredPosition.y), 1).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            ScreenTouch(false);
                            // The flag is set only when the 1-second exit tween ends, after the
                            // 0.8-second frame swap.
                            GameDataManager.SetOperation("VendorAway");
                        });
                    });
                }
            }
        }

        /// <summary>
        /// About a four-second timeline: the signal wave shows, the view pans back to x = 0, the
        /// boy's frames change each second and he slides off to x = -400, and only then are touches
        /// released and the scene images hidden.
        /// </summary>
        IEnumerator Anim()
        {
            ScreenTouch(true);
            BigMom.SetActive(false);
            BigMomSit.SetActive(true);
            SoundManager.Instance.PlayEffect(SoundName.effect_BigmomHappy);
            SignalWave.Show();
            yield return new WaitForSeconds(1);
            Btn_Move(1);
            yield return new WaitForSeconds(1);
            Boy[0].SetActive(false);
            Boy[1].SetActive(true);
            yield return new WaitForSeconds(1);
            Boy[1].SetActive(false);
            Boy[2].SetActive(true);
            Boy[2].rectTransform.DOAnchorPos(new Vector2(-400, Boy[2].rectTransform.anchoredPosition.y), 1).SetEase(Ease.Linear);
            SoundManager.Instance.PlayEffect(SoundName.effect_惨叫);
            yield return new WaitForSeconds(1);
            ScreenTouch(false);
            for (int i = 0; i < HideImages.Length; i++)
            {
                HideImages[i].Hide();
            }
            // Set last, so Btn_Vendors stops starting Anim and Btn_Rideo now succeeds.
            GameDataManager.SetOperation("BoyAway");
        }

        /// <summary>
        /// The base method runs first, then the branch for the operation name; each branch opens
        /// Window_Result.Fail with its own id after a delay and calls AddStartCollect(24, n) with n
        /// from 1 to 4. Any other name runs only the base method.
        /// </summary>
        public override void DoFail(string operationName)
        {
            base.DoFail(operationName);
            if (operationName == "BigMomBoyPK")
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_Plane);
                BigMom.SetActive(false);
                BigMomPlay.SetActive(true);
                // Four half-second yoyo loops last 2 seconds, the same as the horizontal move of
                // BigMomFailPlane[0] below.
                BigMomFailPlane[1].rectTransform.DOAnchorPos(new Vector2(0, 25), 0.5f).SetLoops(4, LoopType.Yoyo).SetEase(Ease.Linear);
                BigMomFailPlane[0].rectTransform.DOAnchorPos(new Vector2(0, BigMomFailPlane[0].rectTransform.anchoredPosition.y), 2).SetEase(Ease.Linear).OnComplete(() =>
                {
                    // The position is read when the first tween finishes, so x is already 0 and y
                    // drops by 200 in 0.25 s; the impact lands at about 2.25 s, before the result
                    // at 3 s.
                    BigMomFailPlane[0].rectTransform.DOAnchorPos(new Vector2(BigMomFailPlane[0].rectTransform.anchoredPosition.x, BigMomFailPlane[0].rectTransform.anchoredPosition.y - 200), 0.25f).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        BigMomFailPlane[2].SetActive(true);
                        SoundManager.Instance.PlayEffect(SoundName.effect_Impact);
                    });
                });
                DelayStart(3, () =>
                {
                    Window_Result.Fail(46);
                });
                AddStartCollect(24, 1);
            }
            else if (operationName == "TakeOffGlasses")
            {
                // Timing: 0.8 s walk, 0.5 s pause, 0.6 s chase, then a 1 s run, about 2.9 s in
                // all, so the escape ends before Fail(21) at 4 s.
                BigMom.rectTransform.DOAnchorPos(new Vector2(-111, BigMom.rectTransform.anchoredPosition.y), 0.8f).OnComplete(() =>
                {
                    BigMom.SetActive(false);
                    BigMomRob.SetActive(true);
                    DelayStart(0.5f, () =>
                    {
                        SoundManager.Instance.PlayEffect(SoundName.effect_Plane);
                        PlaneChase.DOAnchorPos(new Vector2(-15, PlaneChase.anchoredPosition.y), 0.6f).OnComplete(() =>
                        {
                            BigMomRob.SetActive(false);
                            BigMomEscape.SetActive(true);
                            PlaneChase.DOAnchorPos(new Vector2(-480, PlaneChase.anchoredPosition.y), 1).SetEase(Ease.Linear);
                            BigMomEscape.DoRun(new Vector2(-480, BigMomEscape.m_RectTransform.anchoredPosition.y), 1, () => { });
                        });
                    });
                });
                DelayStart(4, () =>
                {
                    Window_Result.Fail(21);
                });
                AddStartCollect(24, 2);
            }
            else if (operationName == "BigMomFailVR")
            {
                BigMom.SetActive(false);
                BigMomScard.SetActive(true);
                SoundManager.Instance.PlayEffect(SoundName.effect_BigmomPain);
                DelayStart(2, () =>
                {
                    Window_Result.Fail(45);
                });
                AddStartCollect(24, 3);
            }
            else if (operationName == "BigMomEscape")
            {
                BigMom.SetActive(false);
                // Unlike TakeOffGlasses, this branch places the escaping figure at a fixed start
                // point instead of using where BigMom stands.
                BigMomEscape.m_RectTransform.anchoredPosition = new Vector2(185, -177);
                BigMomEscape.SetActive(true);
                SoundManager.Instance.PlayEffect(SoundName.effect_Plane);
                // The plane's 1.8 s tween outlasts the 1.5 s run to the same x = -480, so the
                // plane trails behind.
                PlaneChase.DOAnchorPos(new Vector2(-480, PlaneChase.anchoredPosition.y), 1.8f).SetEase(Ease.Linear);
                BigMomEscape.DoRun(new Vector2(-480, BigMomEscape.m_RectTransform.anchoredPosition.y), 1.5f, () => { });
                DelayStart(2, () =>
                {
                    Window_Result.Fail(21);
                });
                AddStartCollect(24, 4);
            }
        }

        /// <summary>
        /// The base method runs first; BigMom is hidden after 1.5 s, and the result window opens
        /// after 6 s to leave time for the completion animation.
        /// </summary>
        public override void Succ()
        {
            base.Succ();
            for (int i = 0; i < Notes.Length; i++)
            {
                Notes[i].Show();
            }
            missComplete.Complete();
            DelayStart(1.5f, () =>
            {
                BigMom.SetActive(false);
            });
            DelayStart(6, () =>
            {
                Window_Result.Succ();
            });
        }
    }
}
