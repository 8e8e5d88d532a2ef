/*
 * Runs a scene in which the boy rides back and forth across the panel while the player uses bag
 * items to reach either success or one of several failure endings. Update counts waitTime down
 * and, once it goes below zero, calls RideMotorcycle. RideMotorcycle starts the next lap and
 * re-arms waitTime, and Failindex, set by the button handlers, picks how that lap plays.
 * Btn_BigMom acts on the selected bag item, Btn_Motor swaps or hands out motor items, and
 * Btn_Rideo either succeeds or switches the ride to its jumping failure. DoFail or Succ then
 * schedules the closing animations and the result window, and the "BoyAway" operation flag links
 * the crash lap to a later successful Btn_Rideo.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BRAVOLIO
{
    /// <summary>
    /// 骑骡子 
    /// </summary>
    public class Mission27 : MissionBase
    {
        public RectTransform Panel;
        public Image[] Notes;
        public MissComplete missComplete;

        /// <summary>
        /// BigMom[0] is the resting figure. Index 3 replaces it after the M27YuanGuangDeng item,
        /// index 1 plays the BadMotor ending and index 2 the MotorcycleRacing ending.
        /// </summary>
        public Image[] BigMom;      //大妈
        public Image[] Boy;        //男孩
        public Image Smoke;         //冒烟
        /// <summary>
        /// Motor[0] is shown first and Motor[1] after the M27LuoSiDao item; tapping whichever is
        /// visible hides it and adds its item to the bag.
        /// </summary>
        public Image[] Motor;       //摩托
        public RectTransform MotorBoy;    //男孩
        /// <summary>
        /// All four wheels spin endlessly from Start; the BadMotor ending pauses wheels 2 and 3.
        /// </summary>
        public RectTransform[] MotorBoyWheel; //骑骡子 轮胎
        public Image[] BigMomHelpless;   //大妈无奈
        public RectTransform Crow;        //乌鸦

        /// <summary>
        /// Seconds left before the next lap. A value of exactly 0 stops the loop, because Update
        /// only decrements above 0 and only rides below 0.
        /// </summary>
        private float waitTime;    //用于骑摩托 计时
        /// <summary>
        /// 0 gives plain laps, 1 is set by Btn_BigMom for the crash and 3 by Btn_Rideo for the
        /// jumping lap; any other value makes RideMotorcycle do nothing.
        /// </summary>
        private int Failindex;       //细节失败模式

        void Start()
        {
            NotesFly(Notes[0].rectTransform, 30, 60, 2);         //30度 60度 间隔时间
            NotesFly(Notes[1].rectTransform, 25, 50, 3);
            NotesFly(Notes[2].rectTransform, 15, 40, 2);
            //骑骡子循环转圈
            MotorBoyWheel[0].DOLocalRotate(new Vector3(0, 0, 1), 0.02f, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Incremental);
            MotorBoyWheel[1].DOLocalRotate(new Vector3(0, 0, 1), 0.02f, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Incremental);
            MotorBoyWheel[2].DOLocalRotate(new Vector3(0, 0, 1), 0.02f, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Incremental);
            MotorBoyWheel[3].DOLocalRotate(new Vector3(0, 0, 1), 0.02f, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Incremental);

            // The first lap starts half a second after Start.
            waitTime = 0.5f;

        }

        void Update()
        {
            if (waitTime > 0)
            {
                waitTime -= Time.deltaTime;
            }

            // Strictly below zero: the frame that steps past zero starts a lap, while a value of
            // exactly 0 skips both checks and leaves the boy parked.
            if (waitTime < 0)
            {
                RideMotorcycle();//开始骑摩托
            }
        }

        /// <summary>
        /// 记录上一个方向
        /// </summary>
        private int Rotate = 1;

        /// <summary>
        /// Rotate alternates between 1 and 2. On 1 the boy faces right and drives to x = 570; on 2
        /// the scale is mirrored and he drives to x = -570. The tween lasts waitTime - 1, so with
        /// waitTime 3 a crossing takes 2 s, followed by a 1 s pause before Update calls again.
        /// </summary>
        void RideMotorcycle()
        {
            //正常失败模式
            if (Failindex == 0)
            {
                waitTime = 3f;  //点击太快，还没结束就又开始 所以在这里还会处理，不然在开始判断前要得到的情况
                switch (Rotate)
                {
                    case 1:
                        MotorBoy.localScale = new Vector3(1, 1, 1);
                        MotorBoy.DOAnchorPos(new Vector2(570, MotorBoy.anchoredPosition.y), waitTime - 1).SetEase(Ease.Linear); //Linear匀速
                        Rotate = 2;
                        break;
                    case 2:
                        MotorBoy.localScale = new Vector3(-1, 1, 1);
                        MotorBoy.DOAnchorPos(new Vector2(-570, MotorBoy.anchoredPosition.y), waitTime - 1).SetEase(Ease.Linear);//Linear匀速
                        Rotate = 1;
                        break;
                }
                SoundManager.Instance.PlayEffect(SoundName.effect_Motor);
            }

            //冲撞失败模式
            else if (Failindex == 1)
            {
                // Crash mode: the rightward lap is a plain one, but the leftward lap also swaps
                // Boy[0] for Boy[1] and ends the loop.
                switch (Rotate)
                {
                    case 1:
                        SoundManager.Instance.PlayEffect(SoundName.effect_Motor);
                        waitTime = 3f;  //点击太快，还没结束就又开始 所以在这里还会处理，不然在开始判断前要得到的情况
                        MotorBoy.localScale = new Vector3(1, 1, 1);
                        MotorBoy.DOAnchorPos(new Vector2(570, MotorBoy.anchoredPosition.y), waitTime - 1).SetEase(Ease.Linear);//Linear匀速
                        Rotate = 2;
                        break;
                    case 2:
                        SoundManager.Instance.PlayEffect(SoundName.effect_Motor);
                        waitTime = 3f;  //点击太快，还没结束就又开始 所以在这里还会处理，不然在开始判断前要得到的情况
                        MotorBoy.localScale = new Vector3(-1, 1, 1);
                        MotorBoy.DOAnchorPos(new Vector2(-570, MotorBoy.anchoredPosition.y), waitTime - 1).SetEase(Ease.Linear);//Linear匀速
                        Boy[0].SetActive(false);
                        Boy[1].SetActive(true);
                        // Zero halts Update's lap loop; Rotate is left at 2 here.
                        waitTime = 0f;
                        // The 3 s delay outlasts the 2 s crossing. The impact sounds and the panel
                        // shakes for 2 s; only then is the woman restored and "BoyAway" recorded,
                        // which is what Btn_Rideo checks for success.
                        DelayStart(3, () =>
                        {
                            SoundManager.Instance.PlayEffect(SoundName.effect_Impact);
                            SoundManager.Instance.PlayEffect(SoundName.effect_惨叫);
                            Panel.DOShakeAnchorPos(2, 5, 4, 4).OnComplete(() =>
                            {
                                ScreenTouch(false);
                                BigMom[0].SetActive(true);
                                BigMom[3].SetActive(false);
                                GameDataManager.SetOperation("BoyAway");
                            });
                        });
                        break;
                }


            }

            //在后面站起来
            else if (Failindex == 3)
            {
                ScreenTouch(true);
                // 2.5 gives a 1.5 s crossing made of three hops of height 60, then a 1 s pause.
                waitTime = 2.5f;
                switch (Rotate)
                {
                    case 1:
                        MotorBoy.localScale = new Vector3(1, 1, 1);
                        MotorBoy.DOJumpAnchorPos(new Vector2(570, MotorBoy.anchoredPosition.y), 60, 3, waitTime - 1).SetEase(Ease.Linear);//Linear匀速
                        Rotate = 2;
                        break;
                    case 2:
                        MotorBoy.localScale = new Vector3(-1, 1, 1);
                        MotorBoy.DOJumpAnchorPos(new Vector2(-570, MotorBoy.anchoredPosition.y), 60, 3, waitTime - 1).SetEase(Ease.Linear);//Linear匀速
                        Rotate = 1;
                        break;
                }
                SoundManager.Instance.PlayEffect(SoundName.effect_Motor);
                // DoFail sets IsEnd on its first call, so later jumping laps only move the boy;
                // the BoyJump ending stops the loop 3.5 s later.
                DoFail("BoyJump");
            }
        }

        //大话骡子
        public void Btn_Motor()
        {
            // A selected M27LuoSiDao item is consumed and turns Motor[0] into Motor[1]; without
            // it, a tap collects whichever motor is showing.
            if (Bag.IsSelect("M27LuoSiDao"))//骡子掉了
            {
                Bag.UseItem();
                Motor[0].SetActive(false);
                Motor[1].SetActive(true);
                return;
            }


            // isActiveAndEnabled needs both the object active and the Image enabled; when neither
            // motor qualifies, the tap does nothing.
            if (Motor[0].isActiveAndEnabled)//破骡子
            {
                Motor[0].SetActive(false);
                Bag.GetItem("M27JiuMoTuo");
            }
            else if (Motor[1].isActiveAndEnabled)//摩托
            {
                Motor[1].SetActive(false);
                Bag.GetItem("M27MoTuo");
            }
        }
        /// <summary>
        /// 触发骑骡子
        /// </summary>
        public void Btn_Rideo()
        {
            // Success only after the crash lap has set "BoyAway". Otherwise Failindex 3 makes the
            // next lap, due within at most 3 s, the jumping failure.
            if (GameDataManager.GetOperation("BoyAway"))
            {
                Succ();
            }
            else
            {
                ScreenTouch(true);
                Failindex = 3;
                for (int i = 0; i < Notes.Length; i++)
                {
                    Notes[i].Show();
                }
            }
        }

        /// <summary>
        /// 大妈触发
        /// </summary>
        public void Btn_BigMom()
        {
            // Items are checked in this order and the first match is consumed; with none of them
            // selected, the tap does nothing.
            if (Bag.IsSelect("M27YuanGuangDeng"))//远光灯
            {
                Bag.UseItem();
                BigMom[0].SetActive(false);
                BigMom[3].SetActive(true);
                // The crash happens on the next leftward lap, not immediately.
                Failindex = 1;
                ScreenTouch(true);
                return;
            }

            if (Bag.IsSelect("M27JiuMoTuo"))//破骡子
            {
                Bag.UseItem();
                DoFail("BadMotor");
                return;
            }
            if (Bag.IsSelect("M27MoTuo"))//摩托
            {
                Bag.UseItem();
                DoFail("MotorcycleRacing");
                return;
            }
        }


        public override void DoFail(string operationName)
        {
            // Only the first failure runs; later calls, such as the repeated jumping laps, return
            // here.
            if (IsEnd)//防止重复
                return;
            IsEnd = true;
            ScreenTouch(true);
            if (operationName == "BadMotor")    //破骡子换摩托，大妈不用
            {
                BigMom[0].SetActive(false);
                BigMom[1].SetActive(true);
                // The figure moves to (0, -65) over 2 s; then wheels 2 and 3 stop, the smoke fades
                // in over 1 s twice and the figure shakes for 2 s. The fail window opens at 5 s,
                // after all of that.
                BigMom[1].rectTransform.DOAnchorPos(new Vector2(0, -65), 2).SetEase(Ease.Linear).OnComplete(() =>
                {
                    MotorBoyWheel[2].DOPause();
                    MotorBoyWheel[3].DOPause();
                    Smoke.DOFade(1, 1).SetLoops(2, LoopType.Incremental).SetEase(Ease.Linear);//烟雾
                    BigMom[1].rectTransform.DOShakePosition(2, 5, 4, 4).SetEase(Ease.Linear);    //大妈震动

                    SoundManager.Instance.PlayEffect(SoundName.effect_BigmomHelpless);
                });
                DelayStart(5, () =>
                {
                    Window_Result.Fail(43);
                });
                AddStartCollect(23, 1);

            }
            else if (operationName == "MotorcycleRacing")
            {
                BigMom[0].SetActive(false);
                BigMom[2].SetActive(true);
                SoundManager.Instance.PlayEffect(SoundName.effect_BigmomHelpless);
                // Rides to x = 570 in 1.5 s, flips horizontally by negating scale x, then rides
                // back to -570 in another 1.5 s, finishing at 3 s, before GameFail at 4 s.
                BigMom[2].rectTransform.DOAnchorPos(new Vector2(570, BigMom[2].rectTransform.anchoredPosition.y), 1.5f).SetEase(Ease.Linear).OnComplete(() =>   //掉下来 大妈变摩托车上大妈
                {
                    BigMom[2].rectTransform.localScale = new Vector3(-BigMom[2].rectTransform.localScale.x, BigMom[2].rectTransform.localScale.y, 1);
                    BigMom[2].rectTransform.DOAnchorPos(new Vector2(-570, BigMom[2].rectTransform.anchoredPosition.y), 1.5f).SetEase(Ease.Linear);//Linear匀速
                });

                // At 0.5 s the crow crosses to x = -400 over 2.5 s while both helpless images
                // slide to x = -232 in 0.6 s.
                DelayStart(0.5f, () =>
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_CrowCalled);
                    Crow.DOAnchorPos(new Vector2(-400, Crow.anchoredPosition.y), 2.5f).SetEase(Ease.Linear);//乌鸦过来  左右移动
                    BigMomHelpless[0].rectTransform.DOAnchorPos(new Vector2(-232, BigMomHelpless[0].rectTransform.anchoredPosition.y), 0.6f).SetEase(Ease.Linear);//Linear匀速
                    BigMomHelpless[1].rectTransform.DOAnchorPos(new Vector2(-232, BigMomHelpless[1].rectTransform.anchoredPosition.y), 0.6f).SetEase(Ease.Linear);//Linear匀速
                });
                DelayStart(4.0f, () =>
                {
                    GameFail(44);
                });
                AddStartCollect(23, 2);

            }
            else if (operationName == "BoyJump")//男孩跳下摩托
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_DanceShort);
                DelayStart(3.5f, () =>
                {
                    // Zeroing waitTime stops the ride loop before the failure screen.
                    waitTime = 0;
                    GameFail(38);
                });
                AddStartCollect(23, 3);
            }
        }
        public override void Succ()
        {
            base.Succ();
            for (int i = 0; i < Notes.Length; i++)
            {
                Notes[i].Show();
            }
            // Completion runs with isShowNotes off; the notes were already shown above. The woman
            // is removed at 1.5 s and the success window opens at 6 s.
            missComplete.isShowNotes = false;
            missComplete.Complete();
            DelayStart(1.5f, () =>
            {
                BigMom[0].SetActive(false);
            });
            DelayStart(6f, () =>
            {
                Window_Result.Succ();
            });
        }

    }
}
