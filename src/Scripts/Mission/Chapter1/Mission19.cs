/*
 * Drives level 19, where the ride succeeds only after the car has gone. The M19PZiMu and M19BuTiao
 * items fill the two StopSign slots, and filling both calls CarMove. CarMove records CarAway and
 * animates the police, the ticket and the departing car. Btn_Rideo succeeds when CarAway is set
 * and otherwise fails with Noise. M18JianDao on the wire fails with BeBeingHit. DoFail and Succ
 * share the IsEnd flag, so only the first outcome runs.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace BRAVOLIO
{
    /// <summary>
    /// 关卡第19关
    /// </summary>
    public class Mission19 : MissionBase
    {
        public MissComplete missComplete;
        public Image[] RideoNotes;
        public RectTransform[] CarNotes; 
        public RectTransform[] FailNotes;
        public Image BigMom;
        public Image BigMomNoise;
        public Image BigMomUgly;
        public Image BigMomBeHit;
        public Image[] StopSign;
        public Image[] Wire;
        public Image Police;
        public Image Car;
        public Image Ticket;
        public RectTransform[] Wheel;

        private float carScale = 1;
        private int click;

        void Start()
        {
            // RideoNotes, CarNotes and FailNotes need at least 3, 3 and 6 entries.
            NotesFly(RideoNotes[0].rectTransform, 30, 60, 2);
            NotesFly(RideoNotes[1].rectTransform, 25, 50, 3);
            NotesFly(RideoNotes[2].rectTransform, 15, 40, 2);
            NotesFly(CarNotes[0], 30, 60, 2);
            NotesFly(CarNotes[1], 25, 50, 3);
            NotesFly(CarNotes[2], 15, 40, 2);
            NotesFly(FailNotes[0], 30, 60, 2);
            NotesFly(FailNotes[1], 25, 50, 3);
            NotesFly(FailNotes[2], 15, 40, 2);
            NotesFly(FailNotes[3], 30, 60, 2);
            NotesFly(FailNotes[4], 25, 50, 3);
            NotesFly(FailNotes[5], 15, 40, 2);
        }

        /// <summary>
        /// The second call and every later one record PickAll.
        /// </summary>
        public void AddOperation()
        {
            click++;
            if (click > 1)
            {
                GameDataManager.SetOperation("PickAll");
            }
        }

        //点击铁丝网，解开铁丝网
        public void Btn_Wire()
        {
            // Cutting the wire swaps Wire[0] for Wire[1] and then always fails.
            if (Bag.IsSelect("M18JianDao"))
            {
                Bag.UseItem();
                Wire[0].SetActive(false);
                Wire[1].SetActive(true);
                DoFail("BeBeingHit");
            }
        }

        //点击摩托车
        public void Btn_Rideo()
        {
            if (GameDataManager.GetOperation("CarAway"))
            {
                Succ();
            }
            else
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_Car);
                DoFail("Noise");
            }
        }

        //点击汽车
        public void Btn_Car()
        {
            // DOComplete jumps any running tween on each note to its end first, so rapid taps
            // never start from a mid-swing angle. The wobble reaches 30 degrees in 0.1 s, and Yoyo
            // with 2 loops brings it back, 0.2 s in all.
            SoundManager.Instance.PlayEffect(SoundName.effect_Car);
            for (int i = 0; i < CarNotes.Length; i++)
            {
                CarNotes[i].DOComplete();
            }
            for (int i = 0; i < CarNotes.Length; i++)
            {
                CarNotes[i].DOLocalRotate(new Vector3(0, 0, 30), 0.1f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo);
            }
        }

        public void Btn_StopSign()
        {
            // Each item fills its own slot, and the second placed calls CarMove, in either order.
            if (Bag.IsSelect("M19PZiMu"))
            {
                Bag.UseItem();
                StopSign[0].SetActive(true);
                if (StopSign[0].isActiveAndEnabled && StopSign[1].isActiveAndEnabled)
                {
                    CarMove();
                }
            }
            else if (Bag.IsSelect("M19BuTiao"))
            {
                Bag.UseItem();
                StopSign[1].SetActive(true);
                if (StopSign[0].isActiveAndEnabled && StopSign[1].isActiveAndEnabled)
                {
                    ScreenTouch(true);
                    CarMove();
                }
            }
        }

        //汽车开走，警车进来
        private void CarMove()
        {
            // CarAway is set before any animation. The police reaches x = 40 at 1.2 s and the
            // ticket shows. 0.5 s later the car drives to x = -780 over 1 s while both wheels turn
            // a further -15 degrees every 0.1 s without end. Then the notes hide and the police
            // leaves to x = 400.
            ScreenTouch(true);
            GameDataManager.SetOperation("CarAway");

            Police.rectTransform.DOAnchorPos(new Vector2(40, Police.rectTransform.anchoredPosition.y), 1.2f, false).OnComplete(() =>
            {
                Ticket.SetActive(true);
                DelayStart(0.5f, () =>
                {
                    Car.rectTransform.DOAnchorPos(new Vector2(-780, Car.rectTransform.anchoredPosition.y), 1, false).SetEase(Ease.Linear);
                    Wheel[0].DOLocalRotate(new Vector3(0, 0, -15), 0.1f, RotateMode.Fast).SetLoops(-1, LoopType.Incremental);
                    Wheel[1].DOLocalRotate(new Vector3(0, 0, -15), 0.1f, RotateMode.Fast).SetLoops(-1, LoopType.Incremental);
                    DelayStart(() =>
                    {
                        for (int i = 0; i < CarNotes.Length; i++)
                        {
                            CarNotes[i].GetComponent<Image>().Hide();
                        }
                        Police.rectTransform.DOAnchorPos(new Vector2(400, Police.rectTransform.anchoredPosition.y), 0.8f, false);
                        ScreenTouch(false);
                    });
                });
            }
            );
        }

        public override void DoFail(string operationName)
        {
            // Overrides without calling base.DoFail. The IsEnd check lets only the first ending
            // through.
            if (IsEnd)
                return;
            IsEnd = true;
            ScreenTouch(true);

            if (operationName == "Noise")
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_BigmomPain);
                BigMom.SetActive(false);
                BigMomNoise.SetActive(true);
                for (int i = 0; i < FailNotes.Length; i++)
                {
                    FailNotes[i].GetComponent<Image>().Show();
                }
                DelayStart(2, () =>
                {
                    Window_Result.Fail(2);
                });

                // Both branches pass 13 as AddStartCollect's first argument, with entry 1 or 2,
                // and open Fail(2) or Fail(58) after 2 s.
                AddStartCollect(13, 1);
            }
            else if (operationName == "BeBeingHit")
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_BigmomPain);
                BigMom.SetActive(false);
                BigMomBeHit.SetActive(true);
                DelayStart(2, () =>
                {
                    Window_Result.Fail(58);
                });

                AddStartCollect(13, 2);
            }
        }

        public override void Succ()
        {
            // Same IsEnd gate as DoFail. BigMom hides at 2.4 s and the result opens at 6 s.
            if (IsEnd)
                return;
            IsEnd = true;
            ScreenTouch(true);
            missComplete.Complete();

            DelayStart(2.4f, () =>
            {
                BigMom.SetActive(false);
            }
            );
            DelayStart(6, () =>
            {
                Window_Result.Succ();
            });
        }
    }
}
