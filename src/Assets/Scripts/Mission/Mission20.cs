/*
 * Runs a scene solved by three clicks whose order is tracked with GameDataManager operation flags.
 * Using item "M20AiXin" on the boy plays the drone-and-heart sequence, which ends by setting
 * "BoysLeave". Using item "M20MieHuoQi" on the candle sets "PutOutFire" if "BoysLeave" is set, and
 * fails with "BoyFightBigMom" if it is not. Clicking the radio does nothing before "BoysLeave".
 * After that it succeeds if "PutOutFire" is set and fails with "PeopleFire" otherwise.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BRAVOLIO
{
    public class Mission20 : MissionBase
    {
        /// <summary>
        /// 任务完成Miss
        /// </summary>
        public MissComplete missComplete;

        /// <summary>
        /// 把火吹灭的状态
        /// </summary>
        public Image CandleFire;
        /// <summary>
        /// 大妈急得团团转的状态
        /// </summary>
        public Image BigMomHelpless;
        /// <summary>
        /// 大妈吹灭火的状态
        /// </summary>
        public Image BigMomPutOut;
        /// <summary>
        /// 大妈打男孩的状态
        /// </summary>
        public Image BoyFightBigMom;
        /// <summary>
        /// 双男打架
        /// </summary>
        public Image BoysFight;

        /// <summary>
        /// 小蜜蜂和好姑娘状态
        /// </summary>
        public Image[] BoyA;
        /// <summary>
        /// 看戏损友和好姑娘状态
        /// </summary>
        public Image[] Girl;
        /// <summary>
        /// Boy1.损友在播放无人机 Boy2.男孩播放情歌
        /// </summary>
        public Image[] Boy;

        /// <summary>
        /// 无人机
        /// </summary>
        public RectTransform Uav;
        /// <summary>
        /// 无人机广播的过程
        /// 0 -- 无人机    1 -- 高   2-- 左  3 --左正下    4 -- 下   5 -- 右正下   6 -- 右   7 -- 右上
        /// </summary>
        public RectTransform[] UavKagebunsin;
        /// <summary>
        /// 粉心
        /// </summary>
        public Image PeachHeart;
        /// <summary>
        /// 跑路的人
        /// </summary>
        public Person PeoPleRun;
        /// <summary>
        /// 被火燎的人群
        /// </summary>
        public Image[] PeoPleBurns;

        /// <summary>
        /// 移动的时间
        /// </summary>
        private float MoveTime;

        /// <summary>
        /// 点击收音机
        /// </summary>
        public void Btn_Rideo()
        {
            // Before "BoysLeave" is set, a radio click has no effect at all.
            if (GameDataManager.GetOperation("BoysLeave"))
            {
                if (GameDataManager.GetOperation("PutOutFire"))
                    Succ();
                else
                    DoFail("PeopleFire");
            }
        }
        /// <summary>
        /// 点击蜡烛
        /// </summary>
        public void Btn_Candle()
        {
            // UseItem runs before the flag check, so it runs on both the success and the fail
            // branch.
            if (Bag.IsSelect("M20MieHuoQi"))
            {
                //吹灭蜡烛的过程
                Bag.UseItem(true);
                if (GameDataManager.GetOperation("BoysLeave"))
                {
                    // Touch is locked for the 0.5 s that BigMomPutOut is shown, and "PutOutFire"
                    // is recorded at once.
                    ScreenTouch(true);
                    CandleFire.Hide();
                    BigMomPutOut.SetActive(true);
                    GameDataManager.SetOperation("PutOutFire");
                    DelayStart(0.5f, () =>
                    {
                        ScreenTouch(false);
                        BigMomPutOut.SetActive(false);
                    });
                }
                else
                {
                    //大妈事发吃醋戴男孩的过程
                    DoFail("BoyFightBigMom");
                }
            }
        }

        /// <summary>
        /// 点击男孩
        /// </summary>
        public void Btn_Boy()
        {
            if (Bag.IsSelect("M20AiXin"))
            {
                //把粉心扔向无人机的过程
                Bag.UseItem(true);
                // MoveTime is set just before use. It sets how long the drone copies and the heart
                // take to spread, and it shifts every later step. With 0.8 s: shake 0 to 0.8 s,
                // spread until 1.6 s, swaps at 2.4 s, fight at 3.2 s, exit at 4.0 s, flag set at
                // 4.8 s after the click.
                MoveTime = 0.8f;
                ScreenTouch(true);
                Boy[0].SetActive(false);
                Boy[1].SetActive(true);
                SoundManager.Instance.PlayEffect(SoundName.effect_Plane);
                // The drone shakes for 0.8 s with strength 50, vibrato 10 and randomness 90,
                // without snapping and with the shake fading out. The rest of the sequence starts
                // only when the shake completes.
                Uav.DOShakeAnchorPos(0.8f, 50, 10, 90, false, true).SetEase(Ease.Linear).OnComplete(() =>
                {
                    // Copies 1 to 7 move to offsets from copy 0's position, read when the shake
                    // ends, and form a ring around it. For example, copy 2 goes to x-200 at the
                    // same y, copy 4 to y-200, and copy 7 to x+100, y+80.
                    UavKagebunsin[1].DOAnchorPos(new Vector2(UavKagebunsin[0].anchoredPosition.x - 100, UavKagebunsin[0].anchoredPosition.y + 80), MoveTime).SetEase(Ease.Linear);
                    UavKagebunsin[2].DOAnchorPos(new Vector2(UavKagebunsin[0].anchoredPosition.x - 200, UavKagebunsin[0].anchoredPosition.y), MoveTime).SetEase(Ease.Linear);
                    UavKagebunsin[3].DOAnchorPos(new Vector2(UavKagebunsin[0].anchoredPosition.x - 120, UavKagebunsin[0].anchoredPosition.y - 100), MoveTime).SetEase(Ease.Linear);
                    UavKagebunsin[4].DOAnchorPos(new Vector2(UavKagebunsin[0].anchoredPosition.x, UavKagebunsin[0].anchoredPosition.y - 200), MoveTime).SetEase(Ease.Linear);
                    UavKagebunsin[5].DOAnchorPos(new Vector2(UavKagebunsin[0].anchoredPosition.x + 120, UavKagebunsin[0].anchoredPosition.y - 100), MoveTime).SetEase(Ease.Linear);
                    UavKagebunsin[6].DOAnchorPos(new Vector2(UavKagebunsin[0].anchoredPosition.x + 200, UavKagebunsin[0].anchoredPosition.y), MoveTime).SetEase(Ease.Linear);
                    UavKagebunsin[7].DOAnchorPos(new Vector2(UavKagebunsin[0].anchoredPosition.x + 100, UavKagebunsin[0].anchoredPosition.y + 80), MoveTime).SetEase(Ease.Linear);
                    // The heart fades to full alpha and scales to 1 over the same MoveTime, so it
                    // grows in step with the spreading copies.
                    PeachHeart.DOFade(1, MoveTime).SetEase(Ease.Linear);
                    PeachHeart.rectTransform.DOScale(new Vector3(1, 1, 1), MoveTime).SetEase(Ease.Linear);

                    DelayStart(0.8f + MoveTime, () =>
                    {
                        Girl[0].SetActive(false);
                        Girl[2].SetActive(true);
                        BoyA[0].SetActive(false);
                        BoyA[1].SetActive(true);
                    });
                    DelayStart(1.6f + MoveTime, () =>
                    {
                        Girl[2].SetActive(false);
                        Girl[1].SetActive(true);
                        BoyA[1].SetActive(false);
                        Boy[1].SetActive(false);
                        BoysFight.SetActive(true);
                        SoundManager.Instance.PlayEffect(SoundName.effect_大妈打架);
                    });
                    DelayStart(2.4f + MoveTime, () =>
                    {
                        // The drone, Girl[1] and the fight image keep their y values and slide
                        // right to x 650, 450 and 550. The fight image takes 1 s and the other two
                        // take 1.2 s.
                        Uav.DOAnchorPos(new Vector2(650, Uav.anchoredPosition.y), 1.2f).SetEase(Ease.Linear);
                        Girl[1].rectTransform.DOAnchorPos(new Vector2(450, Girl[1].rectTransform.anchoredPosition.y), 1.2f).SetEase(Ease.Linear);
                        BoysFight.rectTransform.DOAnchorPos(new Vector2(550, BoysFight.rectTransform.anchoredPosition.y), 1f).SetEase(Ease.Linear);
                    });
                    DelayStart(3.2f + MoveTime, () =>
                    {
                        ScreenTouch(false);
                        // This flag is set only after every step above has run, so radio and
                        // candle clicks during the sequence still act as if the boys were present.
                        GameDataManager.SetOperation("BoysLeave");
                    });
                });
            }
        }

        /// <summary>
        /// For "BoyFightBigMom", BigMomPutOut shows at 0 s, the BoyA swap happens at 0.8 s, the
        /// candle hides and the fight appears at 1.5 s, and the fail window opens at 3 s.
        /// AddStartCollect runs immediately.
        /// </summary>
        public override void DoFail(string operationName)
        {
            base.DoFail(operationName);
            if (operationName == "BoyFightBigMom")
            {
                BigMomPutOut.SetActive(true);
                DelayStart(0.8f, () =>
                {
                    BoyA[0].SetActive(false);
                    BoyA[1].SetActive(true);
                });
                DelayStart(1.5f, () =>
                {
                    Girl[0].SetActive(false);
                    Girl[1].SetActive(true);
                    CandleFire.Hide();
                    BigMomPutOut.SetActive(false);
                    BoyA[1].SetActive(false);
                    BoyFightBigMom.SetActive(true);
                    SoundManager.Instance.PlayEffect(SoundName.effect_大妈打架);
                });
                DelayStart(3, () =>
                {
                    Window_Result.Fail(54);
                });
                AddStartCollect(29, 1);
            }
            else if (operationName == "PeopleFire")
            {
                // For "PeopleFire", the runner moves to (0,-40) over 1 s and the burned crowd
                // appears when it arrives. The fail window opens at 2 s, so it comes 1 s after the
                // burns.
                PeoPleRun.DoRun(new Vector2(0, -40), 1f, () =>
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_惨叫);
                    PeoPleRun.SetActive(false);
                    for (int i = 0; i < PeoPleBurns.Length; i++)
                    {
                        PeoPleBurns[i].SetActive(true);
                    }
                });
                DelayStart(2, () =>
                {
                    Window_Result.Fail(53);
                });
                AddStartCollect(29, 2);
            }
        }

        /// <summary>
        /// Only Succ calls missComplete.Complete. No touch lock is set here, and the success window
        /// opens after 6 s.
        /// </summary>
        public override void Succ()
        {
            base.Succ();
            missComplete.Complete();
            DelayStart(6, () =>
            {
                Window_Result.Succ();
            });
        }
    }
}
