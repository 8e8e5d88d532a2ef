/*
 * Runs a two-panel mission scene. Btn_Move slides the view between the panels, and Btn_Man trades
 * the M6HaiBao item for the "SetM6HaiBao" flag and shows the GetCD image. Btn_Rideo checks which
 * disc item is selected. Only disc D, when the "SetM6San" flag is not set, turns on the Fight
 * object instead of failing. Every other path ends in DoFail: "UmbrellaDown" when "SetM6San" is
 * set, otherwise "GarbageHitHead". Succ closes out the fight and opens the success window.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
namespace BRAVOLIO
{
    public class Mission6 : MissionBase
    {
        public RectTransform Move;
        public Image Left;
        public Image Right;
        public Image GetCD;
        public Image[] HalfCDs;
        public Image Panel1Umbrell;
        public Image InitGarbage;
        public RectTransform BigGarbage;
        public Person BigMom;
        public Image BigMomFaint;
        public Image BigMomUmbrellaDown;
        public Image Smoke;
        public GameObject Fight;
        public MissComplete MissComplete;
        void Start()
        {
            // The garbage only becomes clickable after its 1 s slide to (-95, -300), so
            // Btn_InitGarbage cannot fire while it is still moving.
            InitGarbage.rectTransform.DOAnchorPos(new Vector2(-95, -300), 1).OnComplete(()=> 
            {
                InitGarbage.raycastTarget = true;
            });
        }
        /// <summary>
        /// Index 0 slides the content to x=-640 and index 1 slides it back to 0, each over 1 s. The
        /// floating background catches clicks during the slide, and the arrow for the way back
        /// appears only on arrival. Any other index does nothing.
        /// </summary>
        public void Btn_Move(int index)
        {
            switch (index)
            {
                case 0:
                    UIRoot.Instance.m_FloatingBg.raycastTarget = true;
                    Right.SetActive(false);
                    Move.DOAnchorPos(new Vector2(-640, 0), 1).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        UIRoot.Instance.m_FloatingBg.raycastTarget = false;
                        Left.SetActive(true);
                    });
                    break;
                case 1:
                    UIRoot.Instance.m_FloatingBg.raycastTarget = true;
                    Left.SetActive(false);
                    Move.DOAnchorPos(new Vector2(0, 0), 1).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        UIRoot.Instance.m_FloatingBg.raycastTarget = false;
                        Right.SetActive(true);
                    });
                    break;
            }
        }
        public void Btn_Rideo()
        {
            // Checks discs A, B and C in that order and shows the matching half-disc image. All
            // three then fail the same way.
            if (Bag.IsSelect("M6GuangDieA") 
                || Bag.IsSelect("M6GuangDieB") 
                || Bag.IsSelect("M6GuangDieC"))
            {
                if (Bag.IsSelect("M6GuangDieA"))
                {
                    HalfCDs[0].SetActive(true);
                }
                else if (Bag.IsSelect("M6GuangDieB"))
                {
                    HalfCDs[1].SetActive(true);
                }
                else if (Bag.IsSelect("M6GuangDieC"))
                {
                    HalfCDs[2].SetActive(true);
                }
                // The disc is used up before the outcome is decided, so it is lost even though
                // this path always fails.
                Bag.UseItem();

                if (GameDataManager.GetOperation("SetM6San"))
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_Dance);
                    DoFail("UmbrellaDown");
                }
                else
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_Dance);
                    DoFail("GarbageHitHead");
                }
            }
            else if(Bag.IsSelect("M6GuangDieD"))
            {
                Bag.UseItem();
                HalfCDs[3].SetActive(true);
                if (GameDataManager.GetOperation("SetM6San"))
                {

                    DoFail("UmbrellaDown");
                }
                else
                {
                    ScreenTouch(true);
                    SoundManager.Instance.PlayEffect(SoundName.effect_Dance);
                    Fight.SetActive(true);
                }
            }
            else if (GameDataManager.GetOperation("SetM6San"))
            {
                DoFail("UmbrellaDown");
            }
            else
            {
                DoFail("GarbageHitHead");
            }
        }
        public override void Btn_Man()
        {
            base.Btn_Man();
            // Using the poster sets "SetM6HaiBao" and reveals the disc image.
            if (Bag.IsSelect("M6HaiBao"))
            {
                Bag.UseItem();
                GameDataManager.SetOperation("SetM6HaiBao");
                GetCD.Show(true);
            }
        }
        /// <summary>
        /// Clicking the garbage falls back on the same flag check as the ride button and always
        /// fails.
        /// </summary>
        public void Btn_InitGarbage()
        {
            if (GameDataManager.GetOperation("SetM6San"))
            {
                DoFail("UmbrellaDown");
            }
            else
            {
                DoFail("GarbageHitHead");
            }
        }
        public override void DoFail(string operationName)
        {
            base.DoFail(operationName);
            // Blocks input for every failure name, including ones that match no branch below.
            ScreenTouch(true);
            if (operationName == "UmbrellaDown")
            {
                // Both branches use the same 1 s approach: the garbage moves to (96, -124) while
                // Big Mom runs to (105, -170). On arrival the impact plays. This branch also hides
                // the panel's umbrella and gives result code 4 with collect entry (5, 1).
                BigMom.SetActive(true);
                BigGarbage.DOAnchorPos(new Vector2(96, -124), 1).SetEase(Ease.Linear);
                BigMom.DoRun(new Vector2(105, -170), 1, () =>
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_Impact);
                    BigMom.SetActive(false);
                    BigGarbage.gameObject.SetActive(false);
                    Panel1Umbrell.SetActive(false);
                    Smoke.SetActive(true);
                    // The smoke puff fades from its current opacity to zero over 1 s.
                    Smoke.DOFade(0,1).SetEase(Ease.Linear);
                    BigMomUmbrellaDown.SetActive(true);
                    SoundManager.Instance.PlayEffect(SoundName.effect_BigmomPain);
                });

                // Opens 2.5 s after DoFail, which is about 1.5 s after the impact at 1 s.
                CoroutineManager.Instance.DelayStart(2.5f, () =>
                {
                    Window_Result.Fail(4);
                });
                AddStartCollect(5, 1);
            }
            else if (operationName == "GarbageHitHead")
            {
                // The same approach as the umbrella branch, but the umbrella stays, Big Mom
                // faints, and the result is code 3 with collect entry (5, 2).
                BigMom.SetActive(true);
                BigGarbage.DOAnchorPos(new Vector2(96, -124), 1).SetEase(Ease.Linear);
                BigMom.DoRun(new Vector2(105, -170), 1, () =>
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_Impact);
                    BigMom.SetActive(false);
                    BigGarbage.gameObject.SetActive(false);
                    Smoke.SetActive(true);
                    Smoke.DOFade(0, 1).SetEase(Ease.Linear);
                    BigMomFaint.SetActive(true);
                    SoundManager.Instance.PlayEffect(SoundName.effect_BigmomPain);
                });

                CoroutineManager.Instance.DelayStart(2.5f, () =>
                {
                    Window_Result.Fail(3);
                });
                AddStartCollect(5, 2);
            }
        }
        public override void Succ()
        {
            base.Succ();
            ScreenTouch(true);
            // The completion object is switched on before Complete is called on it. The fight is
            // hidden after 2.5 s, and the success window opens after 6 s.
            MissComplete.gameObject.SetActive(true);
            MissComplete.Complete();
            CoroutineManager.Instance.DelayStart(2.5f, () =>
            {
                Fight.SetActive(false);
            });
            CoroutineManager.Instance.DelayStart(6, () =>
            {
                Window_Result.Succ();
            });
        }
    }
}
