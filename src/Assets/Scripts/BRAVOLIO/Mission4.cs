/*
 * Runs the noisy-street puzzle: the car and the shop make noise until Btn_CloseSound stores the
 * "CloseSound" operation. After that the car and shop buttons do nothing, and tapping the radio
 * succeeds instead of failing. Start builds a looping circular path for every sound-note icon
 * through NotesAround, with a separate point array for each note. DoFail and Succ both check and
 * set IsEnd, so only the first of them to run has any effect, and each opens its result window
 * after a delay.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BRAVOLIO
{
    public class Mission4 : MissionBase
    {
        public MissComplete missComplete;
        public Image[] RideoNotes;
        public RectTransform[] CarNotes;
        public RectTransform[] ShopNotes;
        public RectTransform[] FailNotes;
        public Person BigMomRun;
        public Image BigMomNoise;
        private Vector3[] m_RideoNotes = new Vector3[4];
        private Vector3[] m_RideoNotes1 = new Vector3[4];
        private Vector3[] m_RideoNotes2 = new Vector3[4];
        private Vector3[] m_CarNotes = new Vector3[4];
        private Vector3[] m_CarNotes1 = new Vector3[4];
        private Vector3[] m_CarNotes2 = new Vector3[4];
        private Vector3[] m_ShopNotes = new Vector3[4];
        private Vector3[] m_ShopNotes1 = new Vector3[4];
        private Vector3[] m_ShopNotes2 = new Vector3[4];
        private Vector3[] m_FailNotes = new Vector3[4];
        private Vector3[] m_FailNotes1 = new Vector3[4];
        private Vector3[] m_FailNotes2 = new Vector3[4];
        private Vector3[] m_FailNotes3 = new Vector3[4];
        private Vector3[] m_FailNotes4 = new Vector3[4];
        private Vector3[] m_FailNotes5 = new Vector3[4];
        private float carScale = 1;
        private float shopScale = 1;
        private void Start()
        {
            // The indices below require RideoNotes, CarNotes and ShopNotes to hold at least three
            // elements and FailNotes at least six.
            Bag.ActiveM4Sound();
            NotesAround(RideoNotes[0].rectTransform, m_RideoNotes, 30, 60, 2);
            NotesAround(RideoNotes[1].rectTransform, m_RideoNotes1, 25, 50, 3);
            NotesAround(RideoNotes[2].rectTransform, m_RideoNotes2, 15, 40, 2);
            NotesAround(CarNotes[0], m_CarNotes, 30, 60, 2);
            NotesAround(CarNotes[1], m_CarNotes1, 25, 50, 3);
            NotesAround(CarNotes[2], m_CarNotes2, 15, 40, 2);
            NotesAround(ShopNotes[0], m_ShopNotes, 30, 60, 2);
            NotesAround(ShopNotes[1], m_ShopNotes1, 25, 50, 3);
            NotesAround(ShopNotes[2], m_ShopNotes2, 15, 40, 2);
            NotesAround(FailNotes[0], m_FailNotes, 30, 60, 2);
            NotesAround(FailNotes[1], m_FailNotes1, 25, 50, 3);
            NotesAround(FailNotes[2], m_FailNotes2, 15, 40, 2);
            NotesAround(FailNotes[3], m_FailNotes3, 30, 60, 2);
            NotesAround(FailNotes[4], m_FailNotes4, 25, 50, 3);
            NotesAround(FailNotes[5], m_FailNotes5, 15, 40, 2);
        }
        public void Btn_Rideo()
        {
            if (GameDataManager.GetOperation("CloseSound"))
            {
                Succ();
                return;
            }
            DoFail("Noise");
        }
        /// <summary>
        /// While the sound is on, each tap plays the horn and jerks every car note to 30° and back
        /// over 0.2 s. Completing their earlier tweens first stops rotations from stacking on rapid
        /// taps.
        /// </summary>
        public void Btn_Car()//汽车喇叭
        {
            if (GameDataManager.GetOperation("CloseSound"))
                return;
            SoundManager.Instance.PlayEffect(SoundName.effect_Car);
            for (int i = 0; i < CarNotes.Length; i++)
            {
                CarNotes[i].DOComplete();
            }
            for (int i = 0; i < CarNotes.Length; i++)
            {
                CarNotes[i].DOLocalRotate(new Vector3(0, 0, 30), 0.1f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo);
            }
        }
        /// <summary>
        /// Same jerk as the car notes, but with no sound effect.
        /// </summary>
        public void Btn_Shop()//路边商店
        {
            if (GameDataManager.GetOperation("CloseSound"))
                return;
            for (int i = 0; i < ShopNotes.Length; i++)
            {
                ShopNotes[i].DOComplete();
            }
            for (int i = 0; i < ShopNotes.Length; i++)
            {
                ShopNotes[i].DOLocalRotate(new Vector3(0, 0, 30), 0.1f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo);
            }
        }
        /// <summary>
        /// Nothing here checks whether the operation is already set, so a repeat tap stores it
        /// again and hides the notes again.
        /// </summary>
        public void Btn_CloseSound()//关掉喇叭
        {
            GameDataManager.SetOperation("CloseSound");
            for (int i = 0; i < CarNotes.Length; i++)
            {
                CarNotes[i].GetComponent<Image>().Hide();
            }
            for (int i = 0; i < ShopNotes.Length; i++)
            {
                ShopNotes[i].GetComponent<Image>().Hide();
            }
        }
        /// <summary>
        /// Fills NotesV3, which needs at least four elements, with a loop of points around the
        /// note's start: right-down, straight down by Y, left-down, and back to start. For example,
        /// with X = 30 and Y = 60 from (100,200) the points are (130,170), (100,140), (70,170) and
        /// (100,200). A CatmullRom path smooths this into a curve that restarts for ever, and Time
        /// sets the length of one lap.
        /// </summary>
        public void NotesAround(RectTransform Note, Vector3[] NotesV3, float X = 30, float Y = 60, float Time = 2)//声波 循环绕圈模式
        {
            NotesV3[0] = new Vector3(Note.anchoredPosition.x + X, Note.anchoredPosition.y - X);
            NotesV3[1] = new Vector3(Note.anchoredPosition.x, Note.anchoredPosition.y - Y);
            NotesV3[2] = new Vector3(Note.anchoredPosition.x - X, Note.anchoredPosition.y - X);
            NotesV3[3] = new Vector3(Note.anchoredPosition.x, Note.anchoredPosition.y);
            Note.DOLocalPath(NotesV3, Time, PathType.CatmullRom).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
        }
        public override void DoFail(string operationName)
        {
            if (IsEnd)
                return;
            // IsEnd and the screen-touch change apply to every operationName, not only "Noise".
            IsEnd = true;
            ScreenTouch(true);
            if (operationName == "Noise")
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_Car);
                // The big mom runs to (92,97) in 0.8 s and then swaps to her noise pose with a
                // pain sound, while the fail notes appear at once and Fail(2) opens after 2 s.
                BigMomRun.DoRun(new Vector2(92, 97), 0.8f, () =>
                {
                    BigMomRun.SetActive(false);
                    BigMomNoise.SetActive(true);
                    SoundManager.Instance.PlayEffect(SoundName.effect_BigmomPain);

                });
                for (int i = 0; i < FailNotes.Length; i++)
                {
                    FailNotes[i].GetComponent<Image>().Show();
                }
                CoroutineManager.Instance.DelayStart(2, () =>
                {
                    Window_Result.Fail(2);
                });
                AddStartCollect(4, 1);
            }
        }
        public override void Succ()
        {
            if (IsEnd)
                return;
            IsEnd = true;
            ScreenTouch(true);
            // The result window waits 6 s, which leaves time for the completion display to play.
            missComplete.Complete();
            CoroutineManager.Instance.DelayStart(6, () =>
            {
                Window_Result.Succ();
            });
        }
    }
}
