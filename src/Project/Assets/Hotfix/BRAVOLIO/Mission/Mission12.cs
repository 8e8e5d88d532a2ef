/*
 * Drives a stage scene in which bag items used on the performer, the lamp and the bag lead to
 * success or to one of four failures. Start sets the stage lights swinging and the notes flying.
 * Success needs the M12LanQiu sequence in Btn_Cxk to finish, since only it sets AudienceOver,
 * which Btn_Rideo checks; Btn_Light with M12BianFu makes the Baseketball image a raycast target.
 * Btn_Cxk with M12HuaTong or M12ShuiPing, Btn_Bag, and an early Btn_Rideo each reach a DoFail
 * branch that animates through tweens, timed callbacks or named coroutines and opens the result
 * window at 5 s. During the longer sequences UIRoot's floating background takes raycasts until
 * their last step releases it.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BRAVOLIO
{
    public class Mission12 : MissionBase
    {
        public Image[] Notes;
        public Image Police, PoliceApproach, PoliceArrest, BigMomRob;
        public Image[] BatLamp, StageLights;
        public Image CrowdExcited, Cxk, CxkSing,CxkDance,CxkBaseketball;
        public RectTransform Crow, BigMomThrow, BigMomThrowLeg, Aquarius;
        public RectTransform[] BigMomSpeechless;
        public Image[] Fans, FansBlackLine;
        public Image FansBag, FansAngry,Fight,Baseketball;
        public RectTransform Reporter, Superman, ThrowBaseketball;
        public MissComplete missComplete;


        private void Start()
        {
            // Both lights loop forever (-1) in yoyo mode, the first toward 0 degrees and the
            // second toward 20, one second each way.
            StageLights[0].rectTransform.DOLocalRotate(new Vector3(0, 0, 0), 1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            StageLights[1].rectTransform.DOLocalRotate(new Vector3(0, 0, 20), 1f).SetEase(Ease.Linear).SetLoops(-1,LoopType.Yoyo);
			// NotesFly gets the same arguments for the first three notes, so Notes needs at least
			// three entries.
			NotesFly(Notes[0].rectTransform, 30, 60, 2);
			NotesFly(Notes[1].rectTransform, 30, 60, 2);
			NotesFly(Notes[2].rectTransform, 30, 60, 2);
        }

        public void Btn_Rideo()
        {
            // AudienceOver is set only at the end of the M12LanQiu sequence in Btn_Cxk; tapping
            // before that plays the CxkDance failure.
            if (GameDataManager.GetOperation(OperationName.AudienceOver))
            {
                Succ();
            }
            else
            {

                DoFail(OperationName.CxkDance);
            }
        }

        public void Btn_Light()
        {
            if (Bag.IsSelect(BagItemName.M12BianFu))
            {
                GameDataManager.SetOperation(OperationName.SetM12BianFu);
                Bag.UseItem();
                // Raycasts on the floating background stay on from the tap until Reporter arrives,
                // about 1.5 s later (the 1 s delay plus the 0.5 s move).
                UIRoot.Instance.m_FloatingBg.raycastTarget = true;
                for(int i=0;i<BatLamp.Length;i++)
                {
                    BatLamp[i].Show();
                }

                CoroutineManager.Instance.DelayStart(1f, () =>
                {
                    Reporter.DOAnchorPos(new Vector2(450f, Reporter.anchoredPosition.y), 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        UIRoot.Instance.m_FloatingBg.raycastTarget = false;
                        // Baseketball becomes a raycast target only once Reporter has arrived;
                        // Superman then moves for 2 s, and the bat lamps hide when he stops.
                        Baseketball.raycastTarget = true;
                        Superman.DOAnchorPos(new Vector2(550f, Superman.anchoredPosition.y), 2f).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            for (int i = 0; i < BatLamp.Length; i++)
                            {
                                BatLamp[i].Hide();
                            }
                        });
                    });
                });
            }
        }
        public void Btn_Cxk()
        {
            // Checked in order: M12HuaTong and M12ShuiPing lead to failures, M12LanQiu runs the
            // audience sequence, and no match does nothing.
            if (Bag.IsSelect(BagItemName.M12HuaTong))
            {
                Bag.UseItem();
                DoFail(OperationName.CxkSing);
            }
            else if (Bag.IsSelect(BagItemName.M12ShuiPing))
            {
                Bag.UseItem();
                DoFail(OperationName.BigMomThrow);
            }
            else if (Bag.IsSelect(BagItemName.M12LanQiu))
            {
                Bag.UseItem();
                // Trace from the tap: the throw lasts 0.8 s and the frame animation starts; black
                // lines fade in at 2.3 s; the fans, Police and FansBag fade out at 3.3 s; and at
                // 4.3 s AudienceOver is set, raycasts are released and the music level returns to
                // 1.
                UIRoot.Instance.m_FloatingBg.raycastTarget = true;
                Cxk.SetActive(false);
                CxkBaseketball.SetActive(true);
                SoundManager.Instance.PlayEffect(SoundName.effect_cxk);
                // Lowered to 0.5 for the sequence and set back to 1 in its last callback.
                SoundManager.Instance.SetBGM(0.5f);
                ThrowBaseketball.DOLocalRotate(new Vector3(0, 0, 360f), 0.8f, RotateMode.FastBeyond360).SetEase(Ease.Linear);
                ThrowBaseketball.DOAnchorPos(new Vector2(3, 230), 0.8f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    ThrowBaseketball.gameObject.SetActive(false);
                    CxkBaseketball.GetComponent<PlayFrameBySprites>().Play();
                    CoroutineManager.Instance.DelayStart(1.5f, () => 
                    {
                        for(int i=0;i<FansBlackLine.Length;i++)
                        { 
                         FansBlackLine[i].DOFade(1,0.5f);
                        }
                        CoroutineManager.Instance.DelayStart(1f, () =>
                        {
                            for (int i = 0; i < FansBlackLine.Length; i++)
                            {
                                FansBlackLine[i].DOFade(0, 0.5f);
                            }
                            for (int i = 0; i < Fans.Length; i++)
                            {
                                Fans[i].DOFade(0, 0.5f);
                            }
                            Police.DOFade(0, 0.5f);
                            // FansBag stops taking raycasts as it fades out.
                            FansBag.raycastTarget = false;
                            FansBag.DOFade(0, 0.5f);
                        });
                        CoroutineManager.Instance.DelayStart(2f, () =>
                        {
                            CxkBaseketball.DOFade(0, 0.5f);
                            GameDataManager.SetOperation(OperationName.AudienceOver);
                            UIRoot.Instance.m_FloatingBg.raycastTarget = false;
                            SoundManager.Instance.SetBGM(1f);
                        });
                    });
                });



            }
        }
        public void Btn_Bag()
        {
            // Fails with BigMomWasArrested whatever item is selected.
            DoFail(OperationName.BigMomWasArrested);
        }

        /// <summary>
        /// Each wait matches the tween before it, so the steps run back to back: BigMomRob moves
        /// for 1 s, Police shifts 200 left of its current x in 0.5 s, and PoliceApproach moves for
        /// 1 s; at 2.5 s the approach and robbery images give way to PoliceArrest, which walks off
        /// by 3.5 s.
        /// </summary>
        IEnumerator PoliceArrestBigMom()
        {
            BigMomRob.rectTransform.DOAnchorPos(new Vector2(-15, BigMomRob.rectTransform.anchoredPosition.y), 1f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(1f);   
            Police.rectTransform.DOAnchorPos(new Vector2(Police.rectTransform.anchoredPosition.x-200, Police.rectTransform.anchoredPosition.y), 0.5f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(0.5f);
            PoliceApproach.rectTransform.DOAnchorPos(new Vector2(-108, PoliceApproach.rectTransform.anchoredPosition.y), 1f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(1f);
            SoundManager.Instance.PlayEffect(SoundName.effect_男人生气);
            BigMomRob.SetActive(false);
            PoliceApproach.SetActive(false);
            PoliceArrest.SetActive(true);
            PoliceArrest.rectTransform.DOAnchorPos(new Vector2(450, PoliceArrest.rectTransform.anchoredPosition.y), 1f).SetEase(Ease.Linear);                                                         
        }
        /// <summary>
        /// Same wait-per-tween pattern: the throw pose slides and the leg turns (1 s), Aquarius
        /// spins and flies for 0.8 s, and the angry fans appear; at 2.3 s the thrower and Fans[5]
        /// are replaced by a Fight image that wobbles in an endless loop, so Fans needs at least
        /// six entries.
        /// </summary>
        IEnumerator BigMomThrowAnim()
        {
            
            BigMomThrow.DOAnchorPos(new Vector2(-227, BigMomThrow.anchoredPosition.y), 0.5f).SetEase(Ease.Linear);   
            yield return new WaitForSeconds(0.5f);
            BigMomThrowLeg.DOLocalRotate(new Vector3(0, 0, -10), 0.5f).SetEase(Ease.Linear);  
            yield return new WaitForSeconds(0.5f);
            Aquarius.DOLocalRotate(new Vector3(0, 0, 360f), 0.8f, RotateMode.FastBeyond360).SetEase(Ease.Linear);
            Aquarius.DOAnchorPos(new Vector2(-270, 270), 0.8f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(0.8f);
            SoundManager.Instance.PlayEffect(SoundName.effect_男人生气);
            FansAngry.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            SoundManager.Instance.PlayEffect(SoundName.effect_大妈打架);
            BigMomThrow.gameObject.SetActive(false);
            Fans[5].SetActive(false);
            Fight.SetActive(true);
            Fight.rectTransform.DOLocalRotate(new Vector3(0,0,-10), 0.2f).SetEase(Ease.Linear).SetLoops(-1,LoopType.Yoyo);
        }
        public override void DoFail(string operationName)
        {
            // Base handling runs first; a name outside these four branches gets only that.
            base.DoFail(operationName);
            if (operationName == OperationName.BigMomWasArrested)
            {

                // The coroutine is started by name, so renaming the method breaks this call
                // without a compile error.
                StartCoroutine("PoliceArrestBigMom");
                CoroutineManager.Instance.DelayStart(5f, () => 
                {
                    Window_Result.Fail(34);
                });
                
                // Each branch passes 19 with its own second value from 1 to 4.
                AddStartCollect(19, 1);

            }
            else if (operationName == OperationName.CxkSing)
            {
                // CxkSing and CxkDance differ only in the image shown and the numbers passed to
                // Window_Result.Fail and AddStartCollect, so edits to the shared steps must be
                // made in both.
                for(int i=0;i<StageLights.Length;i++)
                {
                    StageLights[i].Show();
                }
                for(int i=0;i<Notes.Length;i++)
                {
                    Notes[i].Show();
                }
                Cxk.SetActive(false);
                CxkSing.SetActive(true);
                SoundManager.Instance.PlayEffect(SoundName.effect_cxk);
                SoundManager.Instance.SetBGM(0.5f);
                CoroutineManager.Instance.DelayStart(1f, () =>
                {
                    CrowdExcited.DOFade(1, 0.5f);
                    BigMomSpeechless[0].DOAnchorPos(new Vector2(263, BigMomSpeechless[0].anchoredPosition.y), 0.5f).SetEase(Ease.Linear);
                    BigMomSpeechless[1].DOAnchorPos(new Vector2(-236, BigMomSpeechless[1].anchoredPosition.y), 0.5f).SetEase(Ease.Linear);
                    BigMomSpeechless[2].DOAnchorPos(new Vector2(-260, BigMomSpeechless[2].anchoredPosition.y), 0.5f).SetEase(Ease.Linear);
                    // The crow starts at 1 s and moves for 4 s, reaching x = -400 as the result
                    // window opens at 5 s.
                    Crow.DOAnchorPos(new Vector2(-400, Crow.anchoredPosition.y), 4f).SetEase(Ease.Linear);
                    SoundManager.Instance.PlayEffect(SoundName.effect_CrowCalled);
                });
                CoroutineManager.Instance.DelayStart(5f, () =>
                {
                    Window_Result.Fail(36);
                });
                
                AddStartCollect(19, 2);
            }
            else if (operationName == OperationName.CxkDance)
            {
                for (int i = 0; i < StageLights.Length; i++)
                {
                    StageLights[i].Show();
                }
                for (int i = 0; i < Notes.Length; i++)
                {
                    Notes[i].Show();
                }
                Cxk.SetActive(false);
                CxkDance.SetActive(true);
                SoundManager.Instance.PlayEffect(SoundName.effect_cxk);
                SoundManager.Instance.SetBGM(0.5f);
                CoroutineManager.Instance.DelayStart(1f, () =>
                {
                    CrowdExcited.DOFade(1, 0.5f);
                    BigMomSpeechless[0].DOAnchorPos(new Vector2(263, BigMomSpeechless[0].anchoredPosition.y), 0.5f).SetEase(Ease.Linear);
                    BigMomSpeechless[1].DOAnchorPos(new Vector2(-236, BigMomSpeechless[1].anchoredPosition.y), 0.5f).SetEase(Ease.Linear);
                    BigMomSpeechless[2].DOAnchorPos(new Vector2(-260, BigMomSpeechless[2].anchoredPosition.y), 0.5f).SetEase(Ease.Linear);
                    Crow.DOAnchorPos(new Vector2(-400, Crow.anchoredPosition.y), 4f).SetEase(Ease.Linear);
                    SoundManager.Instance.PlayEffect(SoundName.effect_CrowCalled);
                });
                CoroutineManager.Instance.DelayStart(5f, () =>
                {
                    Window_Result.Fail(37);
                });

                AddStartCollect(19, 3);
            }
            else if (operationName == OperationName.BigMomThrow)
            {
                // Also started by name, so it depends on the method keeping the name
                // BigMomThrowAnim.
                StartCoroutine("BigMomThrowAnim");
                CoroutineManager.Instance.DelayStart(5f, () =>
                {
                    Window_Result.Fail(35);
                });

                AddStartCollect(19, 4);
            }
        }
        public override void Succ()
        {
            
            // Unlike Mission11, missComplete runs at once, and the success window opens after 6 s.
            base.Succ();
            missComplete.Complete();
            CoroutineManager.Instance.DelayStart(6f, () =>
            {
                Window_Result.Succ();
            });
        }
    }
}
