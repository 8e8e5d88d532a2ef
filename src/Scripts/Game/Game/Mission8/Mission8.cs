/*
 * Runs a level with two conditions that Btn_Rideo checks. First, the ground water must be shut off
 * with the lamp toggles in Btn_GroundLamp, which keeps a key per lamp and records GroundClose when
 * the keys sum to zero. Second, the boy must wear M8YiWu, chosen through Btn_Boy, which holds the
 * single worn-item state in Put and moves items between the bag and the boy. Btn_Rideo maps
 * whichever condition fails to one of four DoFail scenes, all built on FailAnim.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BRAVOLIO
{
    public class Mission8 : MissionBase
    {
        public Image[] Notes;

        public Person PeopleRun;
        public Image[] CrowdScattered;

        public Image BigMomWasSprayed;
        public MissComplete missComplete;


        private void Start()
        {
            NotesFly(Notes[0].rectTransform, 30f, 60f, 2);
            NotesFly(Notes[1].rectTransform, 25f, 50f, 3);
            NotesFly(Notes[2].rectTransform, 15f, 40f, 2);
        }

        public Image[] m_GroundWater;

        public Image[] m_GroundLamp;
        public Image[] m_GroundLampBtn;
        public Sprite[] m_GroundLampSprites;
        /// <summary>
        /// Sprite index per lamp. The start values sum to 3, and Btn_GroundLamp shuts the water
        /// only when the sum is 0.
        /// </summary>
        int[] m_MyKey = new int[] { 1, 0, 1, 0, 1 };

        public Image[] BoyWear;
        public Image[] WaterSpray;
        public Image Boy;

        int openValves;

        /// <summary>
        /// Worn-item state: 0 is none, 1 is M8HuaSa, 2 is M8MaSaiKe and 3 is M8YiWu. Btn_Rideo
        /// picks the failure scene from it.
        /// </summary>
        int Put;
        /// <summary>
        /// Shows every note first. If GroundClose is set, Put 3 succeeds and Put 0, 1 and 2 each
        /// pick their own water failure. Otherwise GroundWater plays, whatever the boy wears.
        /// </summary>
        public void Btn_Rideo()
        {
            for (int i = 0; i < Notes.Length; i++)
            {
                Notes[i].Show();
            }
            if (GameDataManager.GetOperation("GroundClose"))
            {
                // WearClothes stays set after M8YiWu is taken back, so Put == 3 confirms it is
                // worn now.
                if (GameDataManager.GetOperation("WearClothes")&&Put == 3)
                {
                    Succ();
                }
                else if (Put == 0)
                {
                    DoFail("BoyWater");
                }
                else if (Put == 1)
                {
                    DoFail("HuaSaWater");
                }
                else if (Put == 2)
                {
                    DoFail("MaSaiKeWater");
                }

            }
            else
            {
                DoFail("GroundWater");
            }
        }

        public void Btn_GroundLamp(int index)
        {
            openValves = 0;
            // The pre-increment stores the raised value and the modulo wraps it. With two sprites,
            // 1 becomes 2 % 2 = 0, and 0 becomes 1.
            m_MyKey[index] = ++m_MyKey[index] % m_GroundLampSprites.Length;
            m_GroundLamp[index].sprite = m_GroundLampSprites[m_MyKey[index]];

            for (int i = 0; i < m_MyKey.Length; i++)
            {
                openValves += m_MyKey[i];
            }
            // A sum above 2 shows the second water image, 2 hides it, 1 changes nothing, and 0
            // locks every lamp button, hides the first water image and records GroundClose.
            // Example with two sprites: from the start sum of 3, tapping lamps 0, 2 and 4 gives
            // sums of 2, 1 and 0.
            if (openValves > 2)
            {
                m_GroundWater[1].SetActive(true);
            }
            else if (openValves > 1)
            {
                m_GroundWater[1].SetActive(false);
            }
            else if (openValves <= 0)
            {
                for (int i = 0; i < m_GroundLampBtn.Length; i++)
                {
                    m_GroundLampBtn[i].raycastTarget = false;
                }
                m_GroundWater[0].SetActive(false);
                GameDataManager.SetOperation("GroundClose");
              
            }
        }
        /// <summary>
        /// Only an empty boy (Put 0) takes a selected item. Any click while Put is nonzero returns
        /// that item to the bag and brings back the spray image, whatever is selected. With Put 0
        /// and none of the three items selected, nothing happens.
        /// </summary>
        public void Btn_Boy()
        {
            if (Bag.IsSelect("M8HuaSa") && Put == 0)
            {
                Bag.UseItem();
                WaterSpray[0].SetActive(false);
                BoyWear[0].SetActive(true);
                Put = 1;
            }
            else if (Bag.IsSelect("M8MaSaiKe") && Put == 0)
            {
                Bag.UseItem();
                WaterSpray[0].SetActive(false);
                BoyWear[1].SetActive(true);
                Put = 2;
            }
            else if (Bag.IsSelect("M8YiWu") && Put == 0)
            {
                Bag.UseItem();
                WaterSpray[0].SetActive(false);
                BoyWear[2].SetActive(true);
                Put = 3;
                GameDataManager.SetOperation("WearClothes");
            }
            else if (Put == 1)
            {
                Bag.GetItem("M8HuaSa");
                WaterSpray[0].SetActive(true);
                BoyWear[0].SetActive(false);
                Put = 0;
            }
            else if (Put == 2)
            {
                Bag.GetItem("M8MaSaiKe");
                WaterSpray[0].SetActive(true);
                BoyWear[1].SetActive(false);
                Put = 0;
            }
            else if (Put == 3)
            {
                Bag.GetItem("M8YiWu");
                WaterSpray[0].SetActive(true);
                BoyWear[2].SetActive(false);
                Put = 0;
            }
        }
        /// <summary>
        /// Shared start of every failure. PeopleRun runs for 1 second, then hides, and the crowd
        /// images appear and slide to x -550 or 550 over 1 second. Passing false leaves
        /// CrowdScattered[0] in place. Needs at least four crowd images.
        /// </summary>
        void FailAnim(bool pink=true)
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_DanceShort);
            PeopleRun.DoRun(new Vector2(50.0f, -120.0f), 1f, () =>
            {
                PeopleRun.SetActive(false);
                SoundManager.Instance.PlayEffect(SoundName.effect_BigmomPain);
                for (int i = 0; i < CrowdScattered.Length; i++)
                {
                    CrowdScattered[i].SetActive(true);
                }
                if (pink)
                {
                    CrowdScattered[0].rectTransform.DOAnchorPos(new Vector2(-550, CrowdScattered[0].rectTransform.anchoredPosition.y), 1f).SetEase(Ease.Linear);
                }
                CrowdScattered[1].rectTransform.DOAnchorPos(new Vector2(550, CrowdScattered[1].rectTransform.anchoredPosition.y), 1f).SetEase(Ease.Linear);
                CrowdScattered[2].rectTransform.DOAnchorPos(new Vector2(550, CrowdScattered[2].rectTransform.anchoredPosition.y), 1f).SetEase(Ease.Linear);

                CrowdScattered[3].rectTransform.DOAnchorPos(new Vector2(-550, CrowdScattered[3].rectTransform.anchoredPosition.y), 1f).SetEase(Ease.Linear);

            });
        }
        /// <summary>
        /// Each scene calls FailAnim and, except GroundWater, swaps the spray image at 1 second,
        /// when the run ends. The result window opens at 3 seconds, with each scene's own Fail and
        /// AddStartCollect arguments.
        /// </summary>
        public override void DoFail(string operationName)
        {
            base.DoFail(operationName);
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            if (operationName == "GroundWater")
            {
                FailAnim();
                CoroutineManager.Instance.DelayStart(3, () =>
                {
                    Window_Result.Fail(12);
                });
                AddStartCollect(8, 1);
            }
           else if (operationName == "BoyWater")
           {
                FailAnim();
                CoroutineManager.Instance.DelayStart(1, () =>
                {
                    WaterSpray[0].SetActive(false);
                    WaterSpray[1].SetActive(true);
                });
                CoroutineManager.Instance.DelayStart(3, () =>
                {
                     Window_Result.Fail(15);
                });
                AddStartCollect(8, 4);
           }
           else if (operationName == "HuaSaWater")
           {
                FailAnim();
                CoroutineManager.Instance.DelayStart(1, () =>
                {
                    WaterSpray[0].SetActive(false);
                    WaterSpray[2].SetActive(true);
                });
                CoroutineManager.Instance.DelayStart(3, () =>
                {
                    Window_Result.Fail(13);
                });
                AddStartCollect(8, 2);
            }
           else if (operationName == "MaSaiKeWater")
           {
               // Keeps CrowdScattered[0] still so that it can be hidden at 1 second and replaced
               // by BigMomWasSprayed.
               FailAnim(false);
                CoroutineManager.Instance.DelayStart(1, () =>
                {
                    CrowdScattered[0].SetActive(false);
                    WaterSpray[0].SetActive(false);
                    WaterSpray[3].SetActive(true);
                    BigMomWasSprayed.SetActive(true);
                });
                CoroutineManager.Instance.DelayStart(3, () =>
                {
                     Window_Result.Fail(14);
                });
                AddStartCollect(8, 3);
            }
        }

        /// <summary>
        /// Replaces BoyWear[2] with BoyWear[3], starts the completion effect and opens the success
        /// window after 6 seconds.
        /// </summary>
        public override void Succ()
        {
            base.Succ();
            BoyWear[2].SetActive(false);
            BoyWear[3].SetActive(true);
            missComplete.gameObject.SetActive(true);
            missComplete.Complete();
            CoroutineManager.Instance.DelayStart(6, () => { Window_Result.Succ(); });
        }

    }
}
