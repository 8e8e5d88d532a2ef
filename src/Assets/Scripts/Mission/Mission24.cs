/*
 * Runs a beach puzzle decided by five ground valves, a boy and a drain button. Btn_GroundLamp
 * toggles valve states and shows zero, one or two puddle images from their sum, recording
 * "GroundClose" when all are shut. Btn_Boy uses up a bag item and plays a timed sequence that ends
 * by recording "BoyAway". Btn_Rideo succeeds only when the first puddle is hidden and "BoyAway" is
 * set. Otherwise DoFail plays one of two crowd-panic failures.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace BRAVOLIO
{
    public class Mission24 : MissionBase
    {
        public Person PeopleRun;
        public MissComplete missComplete;
        public Image[] CrowdScattered;
        public Image[] m_GroundWater;
        public Image[] m_GroundLamp;
        public Sprite[] m_GroundLampSprites;
        public Image[] WaterSpray;
        public Image[] Boy;
        public Image[] Woman;
        public Image BigMomWater;

        // default
        int[] m_MyKey = { 1, 0, 1, 0, 1 };
        int openValves;

        /// <summary>
        /// 沙滩排水管
        /// </summary>
        public void Btn_Rideo()
        {
            // The first puddle is hidden only once every valve is 0, so standing water is checked
            // before the boy.
            if (!m_GroundWater[0].isActiveAndEnabled)
            {
                if (GameDataManager.GetOperation("BoyAway"))
                    Succ();
                else
                    DoFail("BoyWater");
            }
            else
            {
                DoFail("GroundWater");
            }
        }

        /// <summary>
        /// 地面阀门
        /// </summary>
        /// <param name="index"></param>
        public void Btn_GroundLamp(int index)
        {
            openValves = 0;
            // Pre-increment then wrap: with two sprites, 1 becomes 2 % 2 = 0 and 0 becomes 1, so
            // each click toggles the valve.
            m_MyKey[index] = ++m_MyKey[index] % m_GroundLampSprites.Length;
            m_GroundLamp[index].sprite = m_GroundLampSprites[m_MyKey[index]];
            for (int i = 0; i < m_MyKey.Length; i++)
                openValves += m_MyKey[i];

            // Starting from {1,0,1,0,1}, clicking index 0 gives a sum of 2, which shows only the
            // first puddle. Then index 2 gives 1, and then index 4 gives 0, which hides it.
            if (openValves > 2)
            {
                m_GroundWater[1].SetActive(true);
                m_GroundWater[0].SetActive(true);
            }
            else if (openValves >= 1)
            {
                m_GroundWater[1].SetActive(false);
                m_GroundWater[0].SetActive(true);
            }
            else if (openValves <= 0)
            {
                m_GroundWater[0].SetActive(false);
                GameDataManager.SetOperation("GroundClose");
            }
        }

        /// <summary>
        /// 男孩
        /// </summary>
        public void Btn_Boy()
        {
            if (Bag.IsSelect("M10ShuiTong"))
            {
                Bag.UseItem();
                StartCoroutine("Anim");
            }
        }

        IEnumerator Anim()
        {
            // ScreenTouch(true) here and ScreenTouch(false) at the end bracket the four-second
            // sequence. "BoyAway" is recorded only after the last wait, so pressing Btn_Rideo
            // before then still fails.
            ScreenTouch(true);
            WaterSpray[0].SetActive(false);
            BigMomWater.SetActive(true);

            yield return new WaitForSeconds(1f);
            Boy[2].SetActive(true);
            Boy[0].Hide();
            Boy[1].Show();

            yield return new WaitForSeconds(1f);
            Woman[0].SetActive(false);
            Woman[1].SetActive(true);

            yield return new WaitForSeconds(1f);
            Boy[1].SetActive(false);
            Boy[3].SetActive(false);
            Boy[4].SetActive(false);
            Woman[1].SetActive(false);
            Woman[2].SetActive(true);
            SoundManager.Instance.PlayEffect(SoundName.effect_ChildCry);
            Woman[2].rectTransform.DOAnchorPos(new Vector2(-500, 47), 1).SetEase(Ease.Linear);

            yield return new WaitForSeconds(1f);
            ScreenTouch(false);
            BigMomWater.SetActive(false);
            GameDataManager.SetOperation("BoyAway");
        }

        /// <summary>
        /// The runner moves to (50, -120) in one second, then every scattered figure appears and
        /// slides to x = ±550 over 1.5 s. This needs at least four CrowdScattered entries, and pink
        /// only decides whether the first one slides.
        /// </summary>
        void FailAnim(bool pink = true)
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_DanceShort);
            PeopleRun.DoRun(new Vector2(50, -120), 1, () =>
            {
                PeopleRun.SetActive(false);
                SoundManager.Instance.PlayEffect(SoundName.effect_BigmomPain);
                for (int i = 0; i < CrowdScattered.Length; i++)
                    CrowdScattered[i].SetActive(true);
                if (pink)
                    CrowdScattered[0].rectTransform.DOAnchorPos(new Vector2(-550, CrowdScattered[0].rectTransform.anchoredPosition.y), 1.5f).SetEase(Ease.Linear);
                CrowdScattered[1].rectTransform.DOAnchorPos(new Vector2(550, CrowdScattered[1].rectTransform.anchoredPosition.y), 1.5f).SetEase(Ease.Linear);
                CrowdScattered[2].rectTransform.DOAnchorPos(new Vector2(550, CrowdScattered[2].rectTransform.anchoredPosition.y), 1.5f).SetEase(Ease.Linear);
                CrowdScattered[3].rectTransform.DOAnchorPos(new Vector2(-550, CrowdScattered[3].rectTransform.anchoredPosition.y), 1.5f).SetEase(Ease.Linear);
            });
        }

        public override void DoFail(string operationName)
        {
            base.DoFail(operationName);
            if (operationName == "GroundWater")
            {
                FailAnim();
                // The result window waits three seconds so the crowd animation can play.
                CoroutineManager.Instance.DelayStart(3, () => Window_Result.Fail(12));
                AddStartCollect(14, 1);
            }
            else if (operationName == "BoyWater")
            {
                FailAnim();
                // One second in, the second spray image replaces the first.
                CoroutineManager.Instance.DelayStart(1f, () =>
                {
                    WaterSpray[0].SetActive(false);
                    WaterSpray[1].SetActive(true);
                });
                CoroutineManager.Instance.DelayStart(3, () => Window_Result.Fail(15));
                AddStartCollect(14, 2);
            }
        }

        public override void Succ()
        {
            base.Succ();
            // The completion object is activated before Complete is called on it, and the result
            // follows six seconds later.
            missComplete.gameObject.SetActive(true);
            missComplete.Complete();
            CoroutineManager.Instance.DelayStart(6, () => Window_Result.Succ());
        }
    }
}
