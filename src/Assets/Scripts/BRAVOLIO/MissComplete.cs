/*
 * Plays a mission's completion sequence. Start sets three notes looping along small closed paths.
 * Complete plays the dance sound and runs ManRect horizontally to x = 0 over 1.5 seconds. When the
 * run ends, ManRect is hidden and every People image is activated. With isShowNotes set, each note
 * is shown first and the run starts one second later.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace BRAVOLIO
{
    public class MissComplete : MonoBehaviour
    {
        /// <summary>
        /// 跑步的人
        /// </summary>
        public Person ManRect;
        /// <summary>
        /// 欢呼的人
        /// </summary>
        public Image[] People;
        public Image[] Notes;
        /// <summary>
        /// 是否展示便签
        /// </summary>
        public bool isShowNotes = true;

        private Vector3[] m_Notes = new Vector3[4];
        private Vector3[] m_Notes1 = new Vector3[4];
        private Vector3[] m_Notes2 = new Vector3[4];

        private void Start()
        {
            NotesAround(Notes[0].rectTransform, m_Notes);
            NotesAround(Notes[1].rectTransform, m_Notes, 25, 50, 3);
            NotesAround(Notes[2].rectTransform, m_Notes, 15, 40, 2);
        }

        /// <summary>
        /// Builds four points around the note's anchored position and writes them into NotesV3,
        /// which is handed to the tween. With the defaults X = 30, Y = 60 and a position of (0,0),
        /// the points are (30,-30), (0,-60), (-30,-30) and (0,0). The Catmull-Rom path therefore
        /// ends where it began, and the linear tween restarts forever.
        /// </summary>
        public void NotesAround(RectTransform Note, Vector3[] NotesV3, float X = 30, float Y = 60, float Time = 2)
        {

            NotesV3[0] = new Vector3(Note.anchoredPosition.x + X, Note.anchoredPosition.y - X);
            NotesV3[1] = new Vector3(Note.anchoredPosition.x, Note.anchoredPosition.y - Y);
            NotesV3[2] = new Vector3(Note.anchoredPosition.x - X, Note.anchoredPosition.y - X);
            NotesV3[3] = new Vector3(Note.anchoredPosition.x, Note.anchoredPosition.y);
            Note.DOLocalPath(NotesV3, Time, PathType.CatmullRom, PathMode.Full3D).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
        }


        public void Complete()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_Dance);
            if (isShowNotes)
            {
                for (int i = 0; i < Notes.Length; i++)
                {
                    Notes[i].Show();
                }
                CoroutineManager.Instance.DelayStart(1, () =>
                {
                    ManRect.SetActive(true);
                    ManRect.DoRun(new Vector2(0, ManRect.GetComponent<RectTransform>().anchoredPosition.y), 1.5f, () =>
                    {
                        ManRect.SetActive(false);
                        for (int i = 0; i < People.Length; i++)
                        {
                            People[i].SetActive(true);
                        }

                    });
                });
            }
            else
            {
                ManRect.SetActive(true);
                ManRect.DoRun(new Vector2(0, ManRect.GetComponent<RectTransform>().anchoredPosition.y), 1.5f, () =>
                {
                    ManRect.SetActive(false);
                    for (int i = 0; i < People.Length; i++)
                    {
                        People[i].SetActive(true);
                    }

                });
            }
        }
    }
}
