/*
 * Runs a scene where three skaters slide back and forth from Start while the player uses bag items
 * on a board and the ground. Btn_Ground places the red banner but records "PutRedBanner" only when
 * "ChildenAway" is already set, failing otherwise. Btn_Rideo succeeds only if that flag exists;
 * otherwise it plays the slip failure. DoFail chooses between a banner animation and a
 * slip-and-faint tween chain, each followed by a delayed fail window.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BRAVOLIO
{
    public class Mission25 : MissionBase
    {
        public PlayFrameBySprites Banner;
        public Image[] Skaters;
        public Image[] Baldachine;
        public RectTransform BigMomSkid;
        public Image BigMomFaint;
        public Image[] PutRedBanner;
        public MissComplete missComplete;

        float waitTime;
        int click;

        void Start()
        {
            SkaterTween(Skaters[0].rectTransform, 2, 450, 1);
            SkaterTween(Skaters[1].rectTransform, 3, 450, 1);
            SkaterTween(Skaters[2].rectTransform, 2.5f, -450, 1);
        }

        /// <summary>
        /// One loop slides to X over SlideTime, flips horizontally at SlideTime, then slides to -X
        /// over SlideTime, so each pass lasts 2 × SlideTime and repeats without end. A negative X,
        /// as for the third skater, sends it left first.
        /// </summary>
        void SkaterTween(RectTransform m_Rect, float SlideTime = 2, float X = 450, float Scale = 1)
        {
            DOTween.Sequence().Insert(0, m_Rect.DOAnchorPos(new Vector2(X, m_Rect.anchoredPosition.y), SlideTime).SetEase(Ease.Linear))
                .Insert(SlideTime, m_Rect.transform.DOScale(new Vector3(-Scale, 1, 1), 0.01f))
                .Insert(SlideTime, m_Rect.DOAnchorPos(new Vector2(-X, m_Rect.anchoredPosition.y), SlideTime).SetEase(Ease.Linear)).SetLoops(-1);
        }

        /// <summary>
        /// Counts calls, and from the second call on it records "PickAll".
        /// </summary>
        public void AddOperation()
        {
            click++;
            if (click > 1)
                GameDataManager.SetOperation("PickAll");
        }

        /// <summary>
        /// 下方桥
        /// </summary>
        public void Btn_Rideo()
        {
            if (GameDataManager.GetOperation("PutRedBanner"))
                Succ();
            else
                DoFail("BigMomSlip");
        }

        /// <summary>
        /// 滑雪板
        /// </summary>
        public void Btn_Baldachine()
        {
            if (Bag.IsSelect("M25YinYueFuHao"))
            {
                Bag.UseItem();
                Baldachine[0].Visiable();
                // Chained fades: [2] and then [1] fade in over 0.4 s each. Only after both does
                // [1] accept clicks and [0] hide, while [2] fades back out.
                Baldachine[2].DOFade(1, 0.4f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    Baldachine[1].DOFade(1, 0.4f).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        Baldachine[0].InVisiable();
                        Baldachine[1].raycastTarget = true;
                        Baldachine[2].DOFade(0, 0.4f).SetEase(Ease.Linear);
                    });
                });
            }
        }

        /// <summary>
        /// 地面横幅
        /// </summary>
        public void Btn_Ground()
        {
            if (Bag.IsSelect("M25HengFu"))
            {
                Bag.UseItem();
                // The banner appears in both branches; success depends only on the flag.
                PutRedBanner[0].SetActive(true);
                if (GameDataManager.GetOperation("ChildenAway"))
                    GameDataManager.SetOperation("PutRedBanner");
                else
                    DoFail("BannerBreak");
            }
        }

        public override void DoFail(string operationName)
        {
            base.DoFail(operationName);
            if (operationName == "BannerBreak")
            {
                Banner.Play();
                DelayStart(4, () => Window_Result.Fail(50));
                AddStartCollect(27, 1);
            }
            else if (operationName == "BigMomSlip")
            {
                // Four yoyo loops of 0.3 s give 1.2 s of wobble, matching the 1.2 s slide to the
                // origin. After that she tips to -90 degrees in 0.15 s and the faint image
                // replaces her.
                BigMomSkid.DOLocalRotate(new Vector3(0, 0, 15), 0.3f).SetEase(Ease.Linear).SetLoops(4, LoopType.Yoyo);
                BigMomSkid.DOAnchorPos(new Vector2(0, 0), 1.2f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    BigMomSkid.DOLocalRotate(new Vector3(0, 0, -90f), 0.15f).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        SoundManager.Instance.PlayEffect(SoundName.effect_BigmomPain);
                        BigMomFaint.SetActive(true);
                        BigMomSkid.gameObject.SetActive(false);
                    });
                });
                DelayStart(3, () => Window_Result.Fail(7));
                AddStartCollect(27, 2);
            }
        }

        public override void Succ()
        {
            base.Succ();
            // The result window opens six seconds after the completion animation starts.
            missComplete.Complete();
            CoroutineManager.Instance.DelayStart(6, () => Window_Result.Succ());
        }
    }
}
