/*
 * Runs a sorting puzzle with four bins. SetGarbage(index) checks the selected bag item against the
 * names that bin accepts, counts each accepted placement, and sends wrong or missing items to
 * DoFail. Btn_Rideo ends the level with Succ or a failure, depending on that count. WhichIndex is
 * written at the start of every SetGarbage call, and DoFail reads it to place the failure sprites
 * over the bin just clicked.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BRAVOLIO
{
    public class Mission7 : MissionBase
    {
        public Image BigMomPut;
        public Image BigMomFaint;
        public Image OnDutyBigMom;
        public Image[] HideImage;
        public Image[] ShowImage;
        public MissComplete Complete;

        /// <summary>
        /// Bin index of the latest SetGarbage call, 0 to 3. The RideoFail scene does not use it.
        /// </summary>
        private int WhichIndex;
        /// <summary>
        /// Counts accepted placements, not distinct item names, and only grows.
        /// </summary>
        private int CorrectCount;

        /// <summary>
        /// Needs at least seven accepted placements. The four bins accept seven item names in
        /// total, so placing each one once gives 7 &gt; 6. With six or fewer, the RideoFail scene
        /// plays.
        /// </summary>
        public void Btn_Rideo()
        {
            if (CorrectCount> 6)
            {
                Succ();
            }
            else
            {
                DoFail("RideoFail");
            }
        }
        /// <summary>
        /// Each bin follows the same rule. An accepted item is consumed and counted. Any other
        /// selected item is consumed and fails with SetWrong. An empty selection fails with
        /// BeSmokedto. An index outside 0 to 3 only updates WhichIndex.
        /// </summary>
        public void SetGarbage(int index)
        {
            WhichIndex = index;
            switch (index)
            {
                // Bin 0 records no operation flag and does not call SetHalfGarbage, so it has no
                // part in PutGarbage.
                case 0:
                    if (Bag.IsSelect("M7PingGuoHe") || Bag.IsSelect("M7YuGuTou"))
                    {
                        Bag.UseItem();
                        CorrectCount += 1;
                    }
                    else if (Bag.IsSelect())
                    {
                        Bag.UseItem();
                        DoFail("SetWrong");
                    }
                    else
                        DoFail("BeSmokedto");
                    break;
                case 1:
                    if (Bag.IsSelect("M7GuanTou"))
                    {
                        if (Bag.IsSelect("M7GuanTou"))
                        {
                            GameDataManager.SetOperation("M7GuanTou");
                        }
                        Bag.UseItem();
                        CorrectCount += 1;
                        SetHalfGarbage();
                    }
                    else if (Bag.IsSelect())
                    {
                        Bag.UseItem();
                        DoFail("SetWrong");
                    }
                    else
                        DoFail("BeSmokedto");
                    break;
                case 2:
                    // M7DianChi is accepted here, but only M7GuoQiYaoWu records a flag that
                    // SetHalfGarbage checks.
                    if (Bag.IsSelect("M7DianChi") || Bag.IsSelect("M7GuoQiYaoWu"))
                    {
                        if (Bag.IsSelect("M7GuoQiYaoWu"))
                        {
                            GameDataManager.SetOperation("M7GuoQiYaoWu");
                        }
                        Bag.UseItem();
                        CorrectCount += 1;
                        SetHalfGarbage();
                    }
                    else if (Bag.IsSelect())
                    {
                        Bag.UseItem();
                        DoFail("SetWrong");
                    }
                    else
                        DoFail("BeSmokedto");
                    break;
                case 3:
                    if (Bag.IsSelect("M7WeiShengZhi") || Bag.IsSelect("M7YanTou"))
                    {
                        if (Bag.IsSelect("M7WeiShengZhi"))
                        {
                            GameDataManager.SetOperation("M7WeiShengZhi");
                        }
                        if (Bag.IsSelect("M7YanTou"))
                        {
                            GameDataManager.SetOperation("M7YanTou");
                        }
                        Bag.UseItem();
                        CorrectCount += 1;
                        SetHalfGarbage();
                    }
                    else if (Bag.IsSelect())
                    {
                        Bag.UseItem();
                        DoFail("SetWrong");
                    }
                    else
                        DoFail("BeSmokedto");
                    break;
            }

        }
        /// <summary>
        /// Records PutGarbage once M7YanTou, M7WeiShengZhi, M7GuoQiYaoWu and M7GuanTou are all
        /// recorded. They come from bins 3, 3, 2 and 1, and this runs after each of those
        /// placements, so whichever comes last sets it, in any order.
        /// </summary>
        private void SetHalfGarbage()
        {
            if (GameDataManager.GetOperation("M7YanTou") && GameDataManager.GetOperation("M7WeiShengZhi") && GameDataManager.GetOperation("M7GuoQiYaoWu") && GameDataManager.GetOperation("M7GuanTou"))
            {
                GameDataManager.SetOperation("PutGarbage");
            }
        }


        /// <summary>
        /// Every failure runs the base handling and makes UIRoot's loading background a raycast
        /// target, then plays the scene chosen by operationName. An unknown name gets only those
        /// two steps.
        /// </summary>
        public override void DoFail(string operationName)
        {
            base.DoFail(operationName);
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            if (operationName == "BeSmokedto")
            {
                Debug.Log("===WhichIndex==="+WhichIndex);
                // DOAnchorPos with duration 0 moves the sprites at once, with x following the bin.
                // For example, WhichIndex 2 puts BigMomPut at (78, 53) and BigMomFaint 14 units
                // left, at (64, 53).
                switch (WhichIndex)
                {
                    case 0:
                        BigMomPut.rectTransform.DOAnchorPos(new Vector2(-213, 53), 0);
                        BigMomFaint.rectTransform.DOAnchorPos(new Vector2(-230, 53), 0);
                        break;
                    case 1:
                        BigMomPut.rectTransform.DOAnchorPos(new Vector2(-68, 53), 0);
                        BigMomFaint.rectTransform.DOAnchorPos(new Vector2(-83, 53), 0);
                        break;
                    case 2:
                        BigMomPut.rectTransform.DOAnchorPos(new Vector2(78, 53), 0);
                        BigMomFaint.rectTransform.DOAnchorPos(new Vector2(64, 53), 0);
                        break;
                    case 3:
                        BigMomPut.rectTransform.DOAnchorPos(new Vector2(228, 53), 0);
                        BigMomFaint.rectTransform.DOAnchorPos(new Vector2(210, 53), 0);
                        break;
                }
               
                // BigMomPut shows at once. After 1 second it is swapped for BigMomFaint with the
                // pain sound, and after 2 seconds the result window opens.
                BigMomPut.SetActive(true);
                CoroutineManager.Instance.DelayStart(1, () =>
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_BigmomPain);
                    BigMomPut.SetActive(false);
                    BigMomFaint.SetActive(true);
                });
                CoroutineManager.Instance.DelayStart(2, () =>
                {
                    Window_Result.Fail(5);
                });
                AddStartCollect(6, 2);
            }
            else if (operationName == "SetWrong")
            {
                Debug.Log("===index==="+WhichIndex);
                // Only BigMomPut moves here, using the same x per bin as the BeSmokedto scene.
                switch (WhichIndex)
                {
                    case 0:
                        BigMomPut.rectTransform.DOAnchorPos(new Vector2(-213, 53), 0);
                        break;
                    case 1:
                        BigMomPut.rectTransform.DOAnchorPos(new Vector2(-68, 53), 0);
                        break;
                    case 2:
                        BigMomPut.rectTransform.DOAnchorPos(new Vector2(78, 53), 0);
                        break;
                    case 3:
                        BigMomPut.rectTransform.DOAnchorPos(new Vector2(228, 53), 0);
                        break;
                }
                BigMomPut.SetActive(true);
                OnDutyBigMom.SetActive(true);
                SoundManager.Instance.PlayEffect(SoundName.effect_Whistle);
                CoroutineManager.Instance.DelayStart(2, () =>
                {
                    Window_Result.Fail(6);
                });
                AddStartCollect(6, 1);
            }
            else if (operationName == "RideoFail")
            {
                // Uses no bin position, and the result window opens sooner, after 1.5 seconds.
                OnDutyBigMom.SetActive(true);
                SoundManager.Instance.PlayEffect(SoundName.effect_Whistle);
                CoroutineManager.Instance.DelayStart(1.5f, () =>
                {
                    Window_Result.Fail(6);
                });
                AddStartCollect(6, 1);
            }
        }
        /// <summary>
        /// Hides every HideImage, shows every ShowImage and starts the MissComplete effect, then
        /// opens the success window after 6 seconds.
        /// </summary>
        public override void Succ()
        {
            base.Succ();
            for (int i = 0; i < HideImage.Length; i++)
            {
                HideImage[i].SetActive(false);
            }
            for (int i = 0; i < ShowImage.Length; i++)
            {
                ShowImage[i].SetActive(true);
            }
            Complete.gameObject.SetActive(true);
            Complete.Complete();
            CoroutineManager.Instance.DelayStart(6, () => { Window_Result.Succ(); });

        }


    }
}
