/*
 * Runs one mission scene in which the player's button presses pick the outcome. The only way to
 * succeed is to first call TearAd with the M5Lyj item selected, which records the "TearAd"
 * operation, and then press Btn_Rideo. Every other path goes through DoFail with a named branch.
 * Each branch plays a short animation built from chained tweens and delays, then opens the fail
 * window with a result code and records a collect entry. The plane's looping bob from Start runs
 * until a branch pauses it to fly the plane somewhere else.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
namespace BRAVOLIO
{
    public class Mission5 : MissionBase
    {
        public Image[] Notes;
        public Image[] PlaneNotes;
        public Image TearADs;
        public Image BigMom;
        public Image BigMomTired;
        public Image BigMomRob;
        public Image BigMomJump;
        public Image BigMomUseLyj;
        public RectTransform BigMomJumpImage;
        public Image BigMomHitBoy;
        public Image BigMomHitPlane;
        public RectTransform BigMomHitPlaneImage;
        public Image BigMominjustice;
        public Image BigMomSmashed;
        public Person BigMomEscape;
        public Image Boy;
        public Image Boyinjustice;
        public Image BoyBeaten;
        public RectTransform Plane;
        public Image Police;
        Vector3[] m_PlaneNotes = new Vector3[4];
        Vector3[] m_PlaneNotes1 = new Vector3[4];
        Vector3[] m_PlaneNotes2 = new Vector3[4];
        public MissComplete missComplete;
        void Start()
        {
            // The normal notes and the plane notes get the same three sets of NotesFly arguments,
            // so both groups move alike.
            NotesFly(Notes[0].rectTransform, 30, 60, 2);
            NotesFly(Notes[1].rectTransform, 25, 50, 3);
            NotesFly(Notes[2].rectTransform, 15, 40, 2);

            NotesFly(PlaneNotes[0].rectTransform, 30, 60, 2);
            NotesFly(PlaneNotes[1].rectTransform, 25, 50, 3);
            NotesFly(PlaneNotes[2].rectTransform, 15, 40, 2);

            // Bobs the plane 50 units up and back forever, taking 1 s each way. DoFail branches
            // call Plane.DOPause before moving the plane so that this loop does not fight their
            // tweens.
            Plane.DOAnchorPos(new Vector2(Plane.anchoredPosition.x, Plane.anchoredPosition.y + 50), 1).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
        }
        /// <summary>
        /// Success depends only on whether TearAd has already stored the "TearAd" operation.
        /// Without it, the press plays the BigMomRun failure.
        /// </summary>
        public void Btn_Rideo()
        {
            if (GameDataManager.GetOperation("TearAd"))
            {
                Succ();
            }
            else
            {
                DoFail("BigMomRun");
            }
        }
        /// <summary>
        /// Either choice here fails. With M5Lyj selected the item is used up and Big Mom hits the
        /// boy; without it she robs instead.
        /// </summary>
        public void Btn_Boy()
        {
            if (Bag.IsSelect("M5Lyj"))
            {
                Bag.UseItem();
                DoFail("BigMomHitBoy");
            }
            else
            {
                DoFail("BigMomRob");
            }
        }
        /// <summary>
        /// The plane sound plays before the item check, so it is heard on both failure paths.
        /// </summary>
        public void Btn_Plane()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_Plane);
            if (Bag.IsSelect("M5Lyj"))
            {
                Bag.UseItem();
                DoFail("BigMomHitPlane");
            }
            else
            {
                DoFail("BigMomJump");
            }
        }
        /// <summary>
        /// Finishes any running tween on the ad image first, so a new shake from a repeated tap
        /// starts from the settled position.
        /// </summary>
        public void TearAd()
         {
            TearADs.DOComplete();
            if (Bag.IsSelect("M5Lyj"))
            {
                // Paired with ScreenTouch(false) 2.5 s later, which brackets the whole cutscene
                // below.
                ScreenTouch(true);
                Bag.UseItem();
                TearADs.Hide(false);
                // Btn_Rideo checks this flag, so this call must come before the ride button for
                // the mission to succeed.
                GameDataManager.SetOperation("TearAd");
                BigMom.SetActive(false);
                BigMomUseLyj.SetActive(true);
                // Timeline: the police slide to x=-200 in 0.5 s, then the boy is swapped and the
                // plane hidden. After 1 more second Big Mom returns and the police and boy move
                // off to -440 and -410 in 0.5 s. The scene ends around 2.0 s, before the 2.5 s
                // release.
                Police.rectTransform.DOAnchorPos(new Vector2(-200, Police.rectTransform.anchoredPosition.y), .5f).OnComplete(() =>
                {
                    Boy.SetActive(false);
                    Boyinjustice.SetActive(true);
                    Plane.GetComponent<Image>().Hide();
                    CoroutineManager.Instance.DelayStart(1, () =>
                    {
                        BigMom.SetActive(true);
                        BigMomUseLyj.SetActive(false);
                        Police.rectTransform.DOAnchorPos(new Vector2(-440, Police.rectTransform.anchoredPosition.y), .5f);
                        Boyinjustice.rectTransform.DOAnchorPos(new Vector2(-410, Boyinjustice.rectTransform.anchoredPosition.y), .5f);
                    });
                });

                DelayStart(2.5f, () =>
                {
                    ScreenTouch(false);
                });
            }
            else
            {
                // Without the item, the tap only shakes the ad for 2 s (strength 1, vibrato 5,
                // randomness 5) and changes no state.
                TearADs.rectTransform.DOShakePosition(2, 1, 5, 5);
            }
            
        }
        /// <summary>
        /// The base handling runs first, then one branch is chosen by exact name match. A name that
        /// matches no branch gets only the base behaviour. BigMomRob and BigMomRun share result
        /// code 21 and collect entry (11, 1).
        /// </summary>
        public override void DoFail(string operationName)
        {
            base.DoFail(operationName);
            if (operationName == "BigMomRob")
            {
                // Resets the escape figure to unit scale and position (-70, -180) before it is
                // switched on later in the chain.
                BigMomEscape.m_RectTransform.localScale = new Vector3(1, 1, 1);
                BigMomEscape.m_RectTransform.anchoredPosition = new Vector2(-70, -180);

                // Chain: Big Mom walks to x=-113 (0.8 s), the plane flies to (-20, 0) (0.5 s),
                // then the notes fade in while the plane and the escaping Big Mom head left to
                // about x=-450 and x=-440 over 1 s. That is 2.3 s in total, ending before the fail
                // window opens at 3 s.
                BigMom.rectTransform.DOAnchorPos(new Vector2(-113, BigMom.rectTransform.anchoredPosition.y), .8f).OnComplete(() =>
                {
                    BigMom.SetActive(false);
                    BigMomRob.SetActive(true);
                    Plane.DOPause();
                    SoundManager.Instance.PlayEffect(SoundName.effect_Plane);
                    Plane.DOAnchorPos(new Vector2(-20, 0), .5f).OnComplete(() =>
                    {
                        // Fades every plane note to full opacity in 0.2 s, as if the plane starts
                        // making music as it leaves.
                        for (int i = 0; i < PlaneNotes.Length; i++)
                        {
                            PlaneNotes[i].DOFade(1, 0.2f);
                        }
                        BigMomRob.SetActive(false);
                        BigMomEscape.SetActive(true);
                        Plane.DOAnchorPos(new Vector2(-450, Plane.anchoredPosition.y), 1).SetEase(Ease.Linear);
                        BigMomEscape.DoRun(new Vector2(-440, BigMomEscape.m_RectTransform.anchoredPosition.y), 1, () =>
                        {
                        });
                    });
                });

                // The delay starts when DoFail is called, not when the chain ends, so it has to
                // stay longer than the 2.3 s animation.
                CoroutineManager.Instance.DelayStart(3, () =>
                {
                    Window_Result.Fail(21);
                });

                AddStartCollect(11, 1);
            }
            else if (operationName == "BigMomJump")
            {
                BigMom.SetActive(false);
                BigMomJump.SetActive(true);
                // The jump image bounces 50 units every 0.3 s with no end. After 1.5 s the tired
                // image replaces the jump object.
                BigMomJumpImage.DOAnchorPos(new Vector2(BigMomJumpImage.anchoredPosition.x, BigMomJumpImage.anchoredPosition.y + 50), .3f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
                DelayStart(1.5f, () =>
                {
                    BigMomTired.SetActive(true);
                    BigMomJump.SetActive(false);
                });

                CoroutineManager.Instance.DelayStart(3, () =>
                {
                    Window_Result.Fail(22);
                });
                AddStartCollect(11, 2);
            }
            else if (operationName == "BigMomHitBoy")
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_BigmomRough);
                BigMom.SetActive(false);
                BigMomHitBoy.SetActive(true);
                Boy.SetActive(false);
                Boyinjustice.SetActive(true);
                // The police appear after 1 s and need 1.2 s to reach x=105. Big Mom is swapped to
                // the caught pose at about 2.2 s, before the 3 s fail window.
                CoroutineManager.Instance.DelayStart(1, () =>
                {
                    Police.SetActive(true);
                    Police.rectTransform.DOAnchorPos(new Vector2(105, Police.rectTransform.anchoredPosition.y), 1.2f).OnComplete(() =>
                    {
                        BigMomHitBoy.SetActive(false);
                        BigMominjustice.SetActive(true);
                    });
                });
                CoroutineManager.Instance.DelayStart(3, () =>
                {
                    Window_Result.Fail(23);
                });
                AddStartCollect(11, 3);
            }
            else if (operationName == "BigMomHitPlane")
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_BigmomRough);
                // Stops the Start bob so the plane can instead rise 100 units in 0.5 s from
                // wherever the bob left it.
                Plane.DOPause();
                BigMom.SetActive(false);
                BigMomHitPlane.SetActive(true);
                Plane.DOAnchorPos(new Vector2(Plane.anchoredPosition.x, Plane.anchoredPosition.y + 100), .5f).SetEase(Ease.Linear);
                // The same endless 50-unit bounce as the jump branch, but on the hit-plane image.
                // It is replaced by the tired pose after 1.5 s.
                BigMomHitPlaneImage.DOAnchorPos(new Vector2(BigMomHitPlaneImage.anchoredPosition.x, BigMomHitPlaneImage.anchoredPosition.y + 50), .3f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
                DelayStart(1.5f, () =>
                {
                    BigMomTired.SetActive(true);
                    BigMomHitPlane.SetActive(false);
                });

                CoroutineManager.Instance.DelayStart(3, () =>
                {
                    Window_Result.Fail(24);
                });
                AddStartCollect(11, 4);
            }
            else if (operationName == "BigMomRun")
            {
                // Chain: Big Mom moves to x=53 (0.3 s), the plane snaps to (78, 44) (0.2 s), then
                // both run off to the right over 1 s. That is 1.5 s in total, with the fail window
                // at 2.5 s.
                BigMom.rectTransform.DOAnchorPos(new Vector2(53, BigMom.rectTransform.anchoredPosition.y), .3f).OnComplete(() =>
                {
                    Plane.DOPause();
                    SoundManager.Instance.PlayEffect(SoundName.effect_Plane);
                    Plane.DOAnchorPos(new Vector2(68 + 10, 50 - 6), .2f).OnComplete(() =>
                    {
                        for (int i = 0; i < PlaneNotes.Length; i++)
                        {
                            PlaneNotes[i].DOFade(1, 0.2f);
                        }
                        BigMom.SetActive(false);
                        // Reads Big Mom's y after her tween has finished, so the escape figure
                        // appears exactly where she stopped.
                        BigMomEscape.m_RectTransform.anchoredPosition = new Vector2(53, BigMom.rectTransform.anchoredPosition.y);
                        BigMomEscape.SetActive(true);
                        Plane.DOAnchorPos(new Vector2(550, Plane.anchoredPosition.y), 1).SetEase(Ease.Linear);
                        SoundManager.Instance.PlayEffect(SoundName.effect_BigmomPain);
                        BigMomEscape.DoRun(new Vector2(480, BigMomEscape.m_RectTransform.anchoredPosition.y), 1, () =>
                        {
                        });
                    });
                });
                CoroutineManager.Instance.DelayStart(2.5f, () =>
                {
                    Window_Result.Fail(21);
                });
                AddStartCollect(11, 1);
            }
        }
        /// <summary>
        /// Shows every note and starts the completion effect. Big Mom is hidden after 1.4 s and the
        /// success window opens after 6 s.
        /// </summary>
        public override void Succ()
        {
            base.Succ();
            for (int i = 0; i < Notes.Length; i++)
            {
                Notes[i].Show();
            }

            missComplete.Complete();
            CoroutineManager.Instance.DelayStart(1.4f, () =>
            {
                BigMom.SetActive(false);
            });
            CoroutineManager.Instance.DelayStart(6, () =>
            {
                Window_Result.Succ();
            });
        }
    }
}
