/*
 * Runs a playground level. Btn_Slide first needs M9GanJingDeBu used on the dirty slide; after
 * that, each click plays a timed slide scene, and the second one sends the boy away and records
 * BoyLeave. Btn_Seesaw fails until BoyLeave is set, and Btn_Rideo succeeds only once SetM9ChanZi
 * is recorded. A paused DOTween sequence built in Start holds the seesaw failure, and Update with
 * StartBayAnim loops the boy's up and slide images once waitTime is given a positive value.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace BRAVOLIO
{
    public class Mission9 : MissionBase
    {
        public Image Trap;
        public Image BigMomFall;
        public Image SlideDirty;
        public Image BigMomDirty;
        public Image[] BigMomDrop;
        public Image Seesaw;
        public Image Boy;
        public Image BoyDrop;
        public Image BoyUp;
        public Image BoySlide;
        public Image BigMomUp;
        public Image BigMomSlide;
        public Image Shovel;
        public Person PeopleRun;


        public Image[] Notes;
         public MissComplete missComplete;
        private void Start()
        {
            NotesFly(Notes[0].rectTransform, 30f, 60f, 2);
            NotesFly(Notes[1].rectTransform, 25f, 50f, 3);
            NotesFly(Notes[2].rectTransform, 15f, 40f, 2);

            // Built once, kept by SetAutoKill(false) and paused, so only Restart in BoyFly plays
            // it. Both BigMomDrop images jump for 1 second. At 0.6 seconds the seesaw tilts to 36
            // degrees and the boy lifts, at 1 second he rises to y 800, and at 2 seconds BoyDrop
            // falls to y -60, ending at 3 seconds.
            m_Tweener = DOTween.Sequence().Append(BigMomDrop[0].rectTransform.DOJumpAnchorPos(new Vector2(-280, 57), 100, 1, 1, false)).Insert(0, BigMomDrop[1].rectTransform.DOJumpAnchorPos(new Vector2(-267, -15), 100, 1, 1, false)).Insert(0.6f, Seesaw.rectTransform.DOLocalRotate(new Vector3(0, 0, 36), 0.4f).SetEase(Ease.Linear)).Insert(0.6f, Boy.rectTransform.DOAnchorPos(new Vector2(-88, 103), 0.4f).SetEase(Ease.Linear)).Insert(1, Boy.rectTransform.DOAnchorPos(new Vector2(-88, 800), 1f)).Insert(2, BoyDrop.rectTransform.DOAnchorPos(new Vector2(-88, -60), 1f)).SetAutoKill(false).Pause();
        }
        Vector3[] m_Notes = new Vector3[4];
        Vector3[] m_Notes1 = new Vector3[4];
        Vector3[] m_Notes2 = new Vector3[4];

        private Sequence m_Tweener;
        private float waitTime;
        /// <summary>
        /// It fires only when waitTime goes below zero; exactly 0 does not count, so the loop is
        /// idle until Btn_Slide sets 0.1. StartBayAnim then sets 1.5 each time, for a cycle of
        /// about 2 seconds with its 0.5-second wait.
        /// </summary>
        private void Update()
        {
            if (waitTime > 0)
            {
                waitTime -= Time.deltaTime;
            }
            if (waitTime < 0)
            {
                waitTime = 0;
                StartCoroutine("StartBayAnim");
            }
        }
        IEnumerator StartBayAnim()
        {
            BoySlide.SetActive(false);
            Boy.SetActive(false);
            BoyUp.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            BoyUp.SetActive(false);
            BoySlide.SetActive(true);
            waitTime = 1.5f;
        }
        public void Btn_Rideo()
        {
            if (GameDataManager.GetOperation("SetM9ChanZi"))
            {
                Succ();
            }
            else
            {
                DoFail("BigMomFall");
            }
        }
        int slideCount;
        /// <summary>
        /// Ignored once BoyLeave is set. With the cloth flag set, each click runs ScreenTouch(true)
        /// for 1 second of BigMomUp then BigMomSlide, mirrors the boy horizontally and counts; the
        /// second slide hides the boy, shows the shovel and starts the loop. Without the flag, a
        /// selected M9GanJingDeBu is used and hides the dirty slide, and any other click fails.
        /// </summary>
        public void Btn_Slide()
        {
            if (GameDataManager.GetOperation("BoyLeave"))
            {
                return;
            }
            if (GameDataManager.GetOperation("SetM9GanJingDeBu"))
            {
                ScreenTouch(true);
                BigMomUp.SetActive(true);
                DelayStart(0.5f, () =>
                {
                    BigMomUp.SetActive(false);
                    BigMomSlide.SetActive(true);
                });
                DelayStart(1f, () =>
                {
                    BigMomSlide.SetActive(false);
                    Boy.rectTransform.localScale = new Vector3(-1, 1, 1);
                    ScreenTouch(false);
                    slideCount++;
                    if (slideCount> 1)
                    {
                        Boy.SetActive(false);
                        Shovel.SetActive(true);
                        GameDataManager.SetOperation("BoyLeave");
                        waitTime = 0.1f;

                    }

                });
            }
            else if (Bag.IsSelect("M9GanJingDeBu"))
            {
                Bag.UseItem();
                GameDataManager.SetOperation("SetM9GanJingDeBu");
                SlideDirty.Hide();
            }
            else
            {
                DoFail("ClothesDirty");
            }
        }
        /// <summary>
        /// After the boy leaves, seesaw clicks do nothing.
        /// </summary>
        public void Btn_Seesaw()
        {
            if (!GameDataManager.GetOperation("BoyLeave"))
            {
                DoFail("BoyFly");
            }
           
        }
        /// <summary>
        /// Every scene calls ScreenTouch(true) first, and the result window opens after 2.5, 2 or 4
        /// seconds.
        /// </summary>
        public override void DoFail(string operationName)
        {
            base.DoFail(operationName);
            ScreenTouch(true);
            if (operationName == "BigMomFall")
            {
                PeopleRun.DoRun(new Vector2(0.0f, -120.0f), 1f, () =>
                {
                    PeopleRun.SetActive(false);
                    Trap.Visiable();
                    BigMomFall.SetActive(true);

                 SoundManager.Instance.PlayEffect(SoundName.effect_BigmomPain);
                });
                CoroutineManager.Instance.DelayStart(2.5f, () =>
                {
                    Window_Result.Fail(18);
                });
                AddStartCollect(9, 1);
            }
           else if(operationName == "ClothesDirty")
           {
                BigMomUp.SetActive(true);
                DelayStart(0.5f, () =>
                {
                    BigMomUp.SetActive(false);
                    BigMomDirty.SetActive(true);
                    SoundManager.Instance.PlayEffect(SoundName.effect_BigmomHelpless);
                });
                DelayStart(2f, () =>
                {
                    Window_Result.Fail(16);
                });
                AddStartCollect(9, 2);
            }
           else if (operationName == "BoyFly")
            {
                for (int i = 0; i < BigMomDrop.Length; i++)
                {
                    BigMomDrop[i].SetActive(true);
                }
                // Replays the sequence from its start, delays included. The cry at 2 seconds
                // matches BoyDrop starting to fall, and the result window opens 1 second after the
                // 3-second sequence ends.
                m_Tweener.Restart(true);
                CoroutineManager.Instance.DelayStart(2.0f, () =>
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_ChildCry);
                });
                CoroutineManager.Instance.DelayStart(4, () =>
                {
                      Window_Result.Fail(17);
                });
                AddStartCollect(9, 3);
            }
        }

        /// <summary>
        /// The notes are shown here directly, and isShowNotes is set false before Complete runs.
        /// </summary>
        public override void Succ()
        {
            base.Succ();
            for (int i = 0; i < Notes.Length; i++)
            {
                Notes[i].Show();
            }
            missComplete.isShowNotes = false;
            missComplete.gameObject.SetActive(true);
            missComplete.Complete();
            CoroutineManager.Instance.DelayStart(6, () => { Window_Result.Succ(); });

        }
      
    }
}
