/*
 * Resolves a puzzle scene: the bag item selected before a tap decides whether the scene succeeds
 * or which of five failure animations plays. GetProp counts pickups and, on the fourth, swaps four
 * M11LuWei items for one M11LuWeiCaoDian; UseCaoDian, or Btn_Rideo with that item selected, calls
 * Succ. Btn_Baldachine turns a selected stone into one of four failures, and Btn_Rideo without the
 * item gives the BigMomSlip failure. Each outcome calls the base handler first, then plays tweens
 * and timed callbacks and opens the result window after a fixed delay.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BRAVOLIO
{
    public class Mission11 : MissionBase
    {
        public RectTransform Panel;
        public RectTransform BigMomSkid;
        public Image BigMomFaint;
        public Image[] RedShow, RedHide;
        public RectTransform Rideo, BigWaves, Tornado;

        public Image TornadoNoRideo, TornadoRideo;
        public Image[] IceCrack, Stone;
        public Image[] m_DragPropImage;
        public MissComplete missComplete;
        /// <summary>
        /// Number of GetProp calls so far; nothing in this class resets it.
        /// </summary>
        private int m_LuWeiCount;

        public void GetProp()
        {
            m_LuWeiCount += 1;
            // Fires on the fourth call: counts 1, 2 and 3 do nothing, and at 4 the exchange is
            // scheduled to run 0.6 seconds later.
            if (m_LuWeiCount > 3)
            {
				DelayStart(0.6f, () =>
				{
					// Each call removes one M11LuWei, so the four calls consume the four pickups
					// before the combined item is added and the operation flag is recorded.
					Bag.DeleteItem(BagItemName.M11LuWei);
                    Bag.DeleteItem(BagItemName.M11LuWei);
                    Bag.DeleteItem(BagItemName.M11LuWei);
                    Bag.DeleteItem(BagItemName.M11LuWei);
                    Bag.PopAddItem(BagItemName.M11LuWeiCaoDian);
                    GameDataManager.SetOperation(OperationName.GetM11LuWeiCaoDian);
                });
            }
        }

        public void UseCaoDian()
        {
            // Acts only when M11LuWeiCaoDian is the selected bag item; any other tap here is
            // ignored.
            if (Bag.IsSelect(BagItemName.M11LuWeiCaoDian))
            {
                Bag.UseItem();
                Succ();
            }
        }

        public void Btn_Rideo()
        {
            if (Bag.IsSelect(BagItemName.M11LuWeiCaoDian))
            {
                Bag.UseItem();
                Succ();

            }
            else
            {
                // Any other selection, or none, ends in the BigMomSlip failure.
                DoFail(OperationName.BigMomSlip);
            }
        }
        public void Btn_Baldachine()
        {
            // The first matching selection wins, and each stone reveals its own Stone slot
            // (indices 0 to 3) before its failure runs; with no stone selected nothing happens.
            if (Bag.IsSelect(BagItemName.M11HongSeShiTou))
            {
                Bag.UseItem();
                Stone[0].SetActive(true);
                DoFail(OperationName.RedStone);
            }
            else if (Bag.IsSelect(BagItemName.M11LanSeShiTou))
            {
                Bag.UseItem();
                Stone[1].SetActive(true);
                DoFail(OperationName.BlueStone);
            }
            else if (Bag.IsSelect(BagItemName.M11BaiSeShiTou))
            {
                Bag.UseItem();
                Stone[2].SetActive(true);
                DoFail(OperationName.WhiteStone);
            }
            else if (Bag.IsSelect(BagItemName.M11HeSeShiTou))
            {
                Bag.UseItem();
                Stone[3].SetActive(true);
                DoFail(OperationName.BlackStone);
            }
        }


        public override void DoFail(string operationName)
        {
            // Base handling runs before the branch chosen by operationName, and a name matching no
            // branch gets only the base handling.
            base.DoFail(operationName);
            if (operationName == OperationName.RedStone)
            {
                for (int i = 0; i < RedShow.Length; i++)
                {
                    RedShow[i].Show();
                }
                for (int i = 0; i < RedHide.Length; i++)
                {
                    RedHide[i].Hide();
                }
                // Rideo starts sinking to y = -50 one second in and reaches it at two seconds,
                // well before the result window opens at four.
                CoroutineManager.Instance.DelayStart(1f, () =>
                {
                    Rideo.DOAnchorPos(new Vector2(Rideo.anchoredPosition.x, -50f), 1f);
                });
                
                CoroutineManager.Instance.DelayStart(4f, () =>
                {
                    Window_Result.Fail(9);
                });

                // Every branch here passes 7 as the first argument, with its own second value from
                // 1 to 5.
                AddStartCollect(7, 3);
            }
            else if (operationName == OperationName.BlueStone)
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_海浪);
                // The waves sweep to x = 800 over 3 s; Rideo is hidden at 1 s, partway through the
                // sweep, and the result opens at 4 s.
                BigWaves.DOAnchorPos(new Vector2(800, BigWaves.anchoredPosition.y), 3f).SetEase(Ease.Linear);
                CoroutineManager.Instance.DelayStart(1f, () =>
                {
                    Rideo.gameObject.SetActive(false);
                });
                
                CoroutineManager.Instance.DelayStart(4f, () =>
                {
                    Window_Result.Fail(8);
                });
                AddStartCollect(7, 2);
            }

            else if (operationName == OperationName.WhiteStone)
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_龙卷风);
                Tornado.DOAnchorPos(new Vector2(500, Tornado.anchoredPosition.y), 3f).SetEase(Ease.Linear);
                // At 1.2 s the plain tornado image is swapped for the one carrying Rideo while the
                // tornado keeps moving until 3 s.
                CoroutineManager.Instance.DelayStart(1.2f, () =>
                {
                    Rideo.gameObject.SetActive(false);
                    TornadoNoRideo.SetActive(false);
                    TornadoRideo.SetActive(true);
                });
                
                CoroutineManager.Instance.DelayStart(4f, () =>
                {
                    Window_Result.Fail(10);
                });
                AddStartCollect(7, 4);
            }
            else if (operationName == OperationName.BlackStone)
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_打雷);
                // Timing trace: the 2 s shake ends and the first crack appears; 0.5 s later it is
                // replaced by the other two and Rideo drops to y = -200 over 0.5 s, finishing at 3
                // s, while the result waits until 5 s.
                Panel.DOShakePosition(2, 10, 10, 10).OnComplete(() =>
                {
                    IceCrack[0].SetActive(true);
                    CoroutineManager.Instance.DelayStart(0.5f, () =>
                    {
                        IceCrack[0].SetActive(false);
                        IceCrack[1].SetActive(true);
                        IceCrack[2].SetActive(true);

                        Rideo.DOAnchorPos(new Vector2(Rideo.anchoredPosition.x, -200f), 0.5f);
                    });
                });
                CoroutineManager.Instance.DelayStart(5f, () =>
                {
                    Window_Result.Fail(11);
                });
                AddStartCollect(7, 5);
            }
            else if (operationName == OperationName.BigMomSlip)
            {
                // Four 0.3 s yoyo rotations last 1.2 s, the same as the slide, so the wobble ends
                // as the slide completes; a quick turn to -90 then swaps in the faint image.
                BigMomSkid.DOLocalRotate(new Vector3(0, 0, 15), 0.3f).SetEase(Ease.Linear).SetLoops(4, LoopType.Yoyo);
                BigMomSkid.DOAnchorPos(new Vector2(0f, 0f), 1.2f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    BigMomSkid.DOLocalRotate(new Vector3(0, 0, -90), 0.15f).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        BigMomFaint.SetActive(true);
                        BigMomSkid.gameObject.SetActive(false);
                        SoundManager.Instance.PlayEffect(SoundName.effect_BigmomPain);
                    });
                });
                CoroutineManager.Instance.DelayStart(3f, () =>
                {
                    Window_Result.Fail(7);
                });
                AddStartCollect(7, 1);
            }
        }

        public override void Succ()
        {
            base.Succ();
            // Reveals every drag prop image; missComplete runs after 1 s and the success window
            // opens after 7 s.
            for (int i = 0; i < m_DragPropImage.Length; i++)
            {
                m_DragPropImage[i].Show();
            }
            CoroutineManager.Instance.DelayStart(1f, () =>
            {
                missComplete.Complete();
            });
            CoroutineManager.Instance.DelayStart(7f, () =>
            {
                Window_Result.Succ();
            });
        }
    }
}
