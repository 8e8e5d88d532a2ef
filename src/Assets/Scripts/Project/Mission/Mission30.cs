/*
 * Runs a scene whose outcome depends on clicks and inventory items. Start sets up the looping
 * jitter and floating-note tweens. The mission succeeds through the radio, if SetM16CaoDi was
 * recorded earlier, or by giving BigMom the M21VR item. It fails through the M30MoGu item or a
 * second click on the stone. Failures and success each play a timed sequence built from DelayStart
 * calls, tweens or a coroutine, then open the result window after a fixed delay.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace BRAVOLIO
{
    /// <summary>
    /// 欢迎来我家
    /// </summary>
    public class Mission30 : MissionBase
    {
        public RectTransform Panel;
        public RectTransform Panel2;
        public Image[] BigMomPoisoning;
        public Image BigMomVR;
        public Image Mask;
        public Image VR;
        public Image[] Notes;
        public Image[] PeopleBanisters;
        public Image[] PeoPlePause;
        public Image[] PeoPleDrop;
        public Image[] PeoPleGhost;
        public Image BogMomUnable;
        public Image[] Stone;
        public Image[] GlassBroken;
        public RectTransform[] Other;

        /// <summary>
        /// Number of stone clicks that only shook the stone; any click after the first throws it.
        /// </summary>
        private int stoneClicks = 0;

        private void Start()
        {
            // Moves each sprite 1 px right of its position at Start and back every 0.2 s, forever,
            // giving a constant tremble.
            BogMomUnable.rectTransform.DOAnchorPos(new Vector2(BogMomUnable.rectTransform.anchoredPosition.x + 1, BogMomUnable.rectTransform.anchoredPosition.y), 0.2f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            PeopleBanisters[0].rectTransform.DOAnchorPos(new Vector2(PeopleBanisters[0].rectTransform.anchoredPosition.x + 1, PeopleBanisters[0].rectTransform.anchoredPosition.y), 0.2f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            // Six notes use two sets of three argument groups: notes 0–2 and 3–5 share the same
            // values.
            NotesFly(Notes[0].rectTransform, 30, 60, 2);
            NotesFly(Notes[1].rectTransform, 25, 50, 3);
            NotesFly(Notes[2].rectTransform, 15, 40, 2);
            NotesFly(Notes[3].rectTransform, 30, 60, 2);
            NotesFly(Notes[4].rectTransform, 25, 50, 3);
            NotesFly(Notes[5].rectTransform, 15, 40, 2);
        }

        #region Btn

        public void Btn_Rideo()
        {
            // Succeeds only if SetM16CaoDi was recorded earlier. Otherwise it swaps to
            // BogMomUnable for 1 s with input blocked, then restores the scene.
            if (GameDataManager.GetOperation("SetM16CaoDi"))
            {
                Succ();
            }
            else
            {
                ScreenTouch(true);
                PeopleBanisters[0].InVisiable();
                BogMomUnable.Visiable();
                DelayStart(1, () =>
                {
                    ScreenTouch(false);
                    PeopleBanisters[0].Visiable();
                    BogMomUnable.InVisiable();
                });
            }
        }

        /// <summary>
        /// M30MoGu fails the mission, and M21VR succeeds. Any other selection does nothing.
        /// </summary>
        public void Btn_BigMom()
        {
            if (Bag.IsSelect("M30MoGu"))
            {
                Bag.UseItem();
                DoFail("Poisoning");
            }
            else if (Bag.IsSelect("M21VR"))
            {
                Bag.UseItem();
                PeopleBanisters[0].SetActive(false);
                BigMomVR.SetActive(true);
                VR.Show();
                Succ();
            }
        }

        public void Btn_Stone()
        {
            // Jumps any running tween on the stone, such as the 2 s shake, to its end, so the
            // stone is at rest before it is hidden or shaken again.
            Stone[0].rectTransform.DOComplete();
            // The first click only shakes the stone (2 s, strength 5, vibrato 4); a later click
            // throws it.
            if (stoneClicks > 0)
            {
                ScreenTouch(true);
                Stone[0].SetActive(false);
                Stone[1].SetActive(true);
                // Over 0.8 s the stone spins 180 degrees while moving to (12, -96). The failure
                // starts only when the move completes.
                Stone[1].rectTransform.DOLocalRotate(new Vector3(0, 0, 180), 0.8f, RotateMode.FastBeyond360).SetEase(Ease.Linear);
                Stone[1].rectTransform.DOAnchorPos(new Vector2(12, -96), 0.8f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    DoFail("GlassBroken"); //打碎玻璃
                });
            }
            else
            {
                stoneClicks += 1;
                Stone[0].rectTransform.DOShakeAnchorPos(2, 5, 4, 2f);
            }
        }

        #endregion Btn

        #region AnimFunc

        /// <summary>
        /// Timeline: the crack shows at 0 s; at 0.5 s shards, stone and Other objects drop to y =
        /// -900 and people pause. At 2 s ghosts appear and drop figures fall. At 3 s the ghosts
        /// fall too, and their tweens end around 4 s.
        /// </summary>
        private IEnumerator GlassAnim()
        {
            GlassBroken[0].SetActive(true);
            yield return new WaitForSeconds(0.5f);
            SoundManager.Instance.PlayEffect(SoundName.effect_GlassBroken);
            GlassBroken[0].SetActive(false);
            GlassBroken[1].SetActive(false);
            GlassBroken[2].SetActive(true);
            GlassBroken[3].SetActive(true);
            GlassBroken[2].rectTransform.DOAnchorPos(new Vector2(GlassBroken[2].rectTransform.anchoredPosition.x, -900), 1f);
            for (int i = 0; i < PeopleBanisters.Length; i++)
            {
                PeopleBanisters[i].SetActive(false);
            }
            for (int i = 0; i < PeoPlePause.Length; i++)
            {
                PeoPlePause[i].SetActive(true);
            }
            Stone[1].rectTransform.DOAnchorPos(new Vector2(12, -900), 1f).SetEase(Ease.Linear);
            for (int i = 0; i < Other.Length; i++)
            {
                Other[i].DOAnchorPos(new Vector2(Other[i].anchoredPosition.x, -900), 1f).SetEase(Ease.Linear);
            }
            yield return new WaitForSeconds(1.5f);
            for (int i = 0; i < PeoPlePause.Length; i++)
            {
                PeoPlePause[i].SetActive(false);
            }
            for (int i = 0; i < PeoPleGhost.Length; i++)
            {
                PeoPleGhost[i].SetActive(true);
            }
            SoundManager.Instance.PlayEffect(SoundName.effect_惨叫);
            for (int i = 0; i < PeoPleDrop.Length; i++)
            {
                PeoPleDrop[i].SetActive(true);
                PeoPleDrop[i].rectTransform.DOAnchorPos(new Vector2(PeoPleDrop[i].rectTransform.anchoredPosition.x, -900), 1f);
            }
            yield return new WaitForSeconds(1f);
            for (int i = 0; i < PeoPleGhost.Length; i++)
            {
                PeoPleGhost[i].rectTransform.DOAnchorPos(new Vector2(PeoPleGhost[i].rectTransform.anchoredPosition.x, -900), 1f);
            }
        }

        #endregion AnimFunc

        /// <summary>
        /// Poisoning frames change at 0 s, 0.8 s and 1.6 s, with the pain sound on the last one.
        /// The result window opens at 3 s.
        /// </summary>
        public override void DoFail(string operationName)
        {
            base.DoFail(operationName);
            if (operationName == "Poisoning")
            {
                PeopleBanisters[0].SetActive(false);
                BigMomPoisoning[0].SetActive(true);
                DelayStart(0.8f, () =>
                {
                    BigMomPoisoning[0].SetActive(false);
                    BigMomPoisoning[1].SetActive(true);
                });
                DelayStart(1.6f, () =>
                {
                    BigMomPoisoning[1].SetActive(false);
                    BigMomPoisoning[2].SetActive(true);
                    SoundManager.Instance.PlayEffect(SoundName.effect_BigmomPain);
                });

                DelayStart(3, () =>
                {
                    Window_Result.Fail(42);
                });
                AddStartCollect(21, 2);
            }
            else if (operationName == "GlassBroken")
            {
                // GlassAnim ends around 4 s, so the result window at 5 s opens after it. The
                // collect entry uses 21 with 1, and Poisoning uses 2.
                StartCoroutine(GlassAnim());
                DelayStart(5, () =>
                {
                    Window_Result.Fail(28);
                });
                AddStartCollect(21, 1);
            }
        }

        /// <summary>
        /// Timeline: at 1 s the Mask fades in; at 2 s the dance sound plays and the panels swap;
        /// the fade out ends at 3 s; the result window opens at 5 s.
        /// </summary>
        public override void Succ()
        {
            base.Succ();
            DelayStart(1, () =>
            {
                Mask.DOFade(1, 1f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    SoundManager.Instance.PlayEffect(SoundName.effect_Dance);
                    Panel.gameObject.SetActive(false);
                    Panel2.gameObject.SetActive(true);
                    Mask.DOFade(0, 1f).SetEase(Ease.Linear);
                });
            });
            DelayStart(5, () =>
            {
                Window_Result.Succ();
            });
        }
    }
}
