/*
 * Runs a stage scene whose lights swing and whose notes fly from Start. Btn_Rideo shows the notes
 * and succeeds only if "SetM26JingTou" is set, otherwise failing with a dance scene. Btn_Rocker
 * always fails and starts a coroutine in which the police arrest the character. Success and the
 * dance failure both send PeopleRun to x = 0 and change the scene on arrival. Every outcome opens
 * its result window after a fixed DelayStart.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace BRAVOLIO
{
    public class Mission26 : MissionBase
    {
        public Image[] Notes;
        public Image[] StageLights;
        public Image[] Cxk;
        public Image[] CameraMan;
        public Image David;
        public RectTransform Rocker;
        public Image BigMomRob;
        public Image Police;
        public Image PoliceApproach;
        public Image PoliceArrest;
        public Image Lens;
        public Person PeopleRun;
        public Image[] PeopleDance;
        public Image[] PeopleDanceYoung;

        private void Start()
        {
            // Each light swings between its starting angle and its target once per second and
            // yoyos forever: the first toward 0 degrees, the second toward 20.
            StageLights[0].rectTransform.DOLocalRotate(new Vector3(0, 0, 0), 1).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            StageLights[1].rectTransform.DOLocalRotate(new Vector3(0, 0, 20), 1).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            NotesFly(Notes[0].rectTransform, 30, 60, 2);
            NotesFly(Notes[1].rectTransform, 30, 60, 2);
            NotesFly(Notes[2].rectTransform, 30, 60, 2);
        }

        /// <summary>
        /// 弹奏
        /// </summary>
        public void Btn_Rideo()
        {
            // The notes are shown before the check, so they appear on both outcomes.
            for (int i = 0; i < Notes.Length; i++)
                Notes[i].Show();
            if (GameDataManager.GetOperation("SetM26JingTou"))
                Succ();
            else
                DoFail("BigMomDanceFail");
        }

        /// <summary>
        /// 关掉
        /// </summary>
        public void Btn_Rocker()
        {
            // Pressing this always fails because no flag is checked.
            DoFail("BigMomRocker");
        }

        /// <summary>
        /// The waits add up to 3.5 s (1 + 0.5 × 5), so the arrest finishes before the fail window
        /// that DoFail schedules at five seconds.
        /// </summary>
        IEnumerator PoliceArrestBigMom()
        {
            BigMomRob.rectTransform.DOAnchorPos(new Vector2(244, BigMomRob.rectTransform.anchoredPosition.y), 0.5f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(1);
            Rocker.DOLocalRotate(new Vector3(0, 0, -67), 0.5f).SetEase(Ease.Linear);

            yield return new WaitForSeconds(0.5f);
            David.SetActive(false);
            Cxk[0].SetActive(false);
            Cxk[2].SetActive(true);
            Cxk[3].SetActive(true);

            yield return new WaitForSeconds(0.5f);
            SoundManager.Instance.PlayEffect(SoundName.effect_ManSurprised);
            Cxk[2].rectTransform.DOAnchorPos(new Vector2(-28, -400), 0.4f).SetEase(Ease.Linear);
            Cxk[3].SetActive(false);
            yield return new WaitForSeconds(0.5f);


            // The police slide 200 units left of wherever they currently stand.
            Police.rectTransform.DOAnchorPos(new Vector2(Police.rectTransform.anchoredPosition.x - 200, Police.rectTransform.anchoredPosition.y), 0.5f).SetEase(Ease.Linear);

            yield return new WaitForSeconds(0.5f);
            PoliceApproach.rectTransform.DOAnchorPos(new Vector2(282, PoliceApproach.rectTransform.anchoredPosition.y), 0.3f).SetEase(Ease.Linear);

            yield return new WaitForSeconds(0.5f);
            SoundManager.Instance.PlayEffect(SoundName.effect_男人生气);
            BigMomRob.SetActive(false);
            PoliceApproach.SetActive(false);
            PoliceArrest.SetActive(true);

        }
        public override void DoFail(string operationName)
        {
            base.DoFail(operationName);
            if (operationName == "BigMomRocker")
            {
                StartCoroutine("PoliceArrestBigMom");
                DelayStart(5, () => Window_Result.Fail(51));
                AddStartCollect(28, 1);
            }
            else if (operationName == "BigMomDanceFail")
            {
                for (int i = 0; i < StageLights.Length; i++)
                    StageLights[i].Show();
                // The runner keeps its current y and moves to x = 0 over 1.5 s. The dancers, sound
                // and BGM change happen on arrival, and the camera-man swap comes 0.8 s later.
                PeopleRun.DoRun(new Vector2(0, PeopleRun.m_RectTransform.anchoredPosition.y), 1.5f, () =>
                {
                    PeopleRun.SetActive(false);
                    for (int i = 0; i < PeopleDance.Length; i++)
                        PeopleDance[i].SetActive(true);
                    Cxk[0].SetActive(false);
                    Cxk[1].SetActive(true);
                    SoundManager.Instance.PlayEffect(SoundName.effect_cxk);
                    SoundManager.Instance.SetBGM(0.5f);


                    DelayStart(0.8f, () =>
                    {
                        CameraMan[0].SetActive(false);
                        CameraMan[1].SetActive(true);
                        CameraMan[2].SetActive(false);
                    });

                });
                DelayStart(5, () => Window_Result.Fail(52));
                AddStartCollect(28, 2);
            }

        }

        /// <summary>
        /// Follows the dance failure but shows PeopleDanceYoung, plays the sound at once instead of
        /// on arrival, skips the camera swap and waits six seconds for the result.
        /// </summary>
        public override void Succ()
        {
            base.Succ();
            SoundManager.Instance.PlayEffect(SoundName.effect_cxk);
            for (int i = 0; i < StageLights.Length; i++)
                StageLights[i].Show();
            PeopleRun.DoRun(new Vector2(0, PeopleRun.m_RectTransform.anchoredPosition.y), 1.5f, () =>
            {
                PeopleRun.SetActive(false);
                for (int i = 0; i < PeopleDanceYoung.Length; i++)
                    PeopleDanceYoung[i].SetActive(true);
                Cxk[0].SetActive(false);
                Cxk[1].SetActive(true);
                SoundManager.Instance.SetBGM(0.5f);
            });
            DelayStart(6, () => Window_Result.Succ());
        }
    }
}
