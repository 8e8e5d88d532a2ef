/*
 * Plays a memory game. The player drops four direction items on BigMom, then starts a sequence
 * that is shown with Person sprites and must be repeated with direction buttons. Start fills
 * m_Random with six random directions, and CompleteTween plays them through the AnimStart
 * coroutine; its End call then hands control to the player and starts a 3 s timer. Btn_Direction
 * stores each press in m_Click and restarts the timer. After the sixth press the same coroutine
 * replays the presses on m_Control, and End compares m_Click with m_Random to choose Succ or
 * DoFail. WhichPerson and m_ActionIndex link the two playback phases.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BRAVOLIO
{
    public class Mission14 : MissionBase
    {
        public Image Rideo;
        public Image Light;
        public Image BigMom;
        public Image BigMomHold;
        public Image Boy;
        public Image[] Notes;
        public Image[] m_Directions;                        //方向按钮



        public MissComplete missComplete;
        //动画播放的图
        Image AnimImage;

        Sprite[] AnimSprites;
        //动画播放图
        //人图
        public Image Person;                        //人物显示图片
        public Image PersonFail;
        public Sprite PersonStand;                  //人物默认站立

        //人物动作图
        public Sprite[] PersonUp;                   //人物向上图片
        public Sprite[] PersonDown;                 //人物向下图片
        public Sprite[] PersonLeft;                 //人物向左
        public Sprite[] PersonRight;                //人物向右

        //控制按钮 
        public Image m_Control;                     //控制按钮                  
        public Sprite ControlStand;                 //按钮默认图片
        public Image ControlFail;                   //人物失败图片

        //按钮动作图    
        public Sprite[] ControlUp;                  //往上
        public Sprite[] ControlDown;                //往下
        public Sprite[] ControlLeft;                //往左
        public Sprite[] ControlRight;               //往右

        /// <summary>
        /// 0 while the generated sequence plays on Person, and 1 once End has switched playback to
        /// the player's presses on m_Control. It never goes back to 0.
        /// </summary>
        private int WhichPerson;                    //那个人的记忆

        private int WhichAction;                    //那个动作



        /// <summary>
        /// Number of steps AnimStart plays. CompleteTween sets it to the length of m_Random (six),
        /// and the replay reuses that value.
        /// </summary>
        private int m_RepeatTime;
        private bool IsRun;
        private float m_PlaySpd = 0.2f;
        /// <summary>
        /// Input timer: a positive value counts down, a negative value fails the round, and 0 means
        /// idle.
        /// </summary>
        float waitTime;
        /// <summary>
        /// Six directions from 0 to 3, generated once in Start. Next excludes its upper bound of 4.
        /// </summary>
        int[] m_Random = new int[6];
        /// <summary>
        /// The player's presses in order, compared slot by slot with m_Random.
        /// </summary>
        int[] m_Click = new int[6];
        int click;
        /// <summary>
        /// Next free slot in m_Click. Reaching 6 triggers the replay.
        /// </summary>
        int ClickNumber;
        int SuccNumber;
        /// <summary>
        /// Step index shared by both playback phases. Begin advances it and End resets it between
        /// them.
        /// </summary>
        int m_ActionIndex;
        System.Random rm = new System.Random();
        void Start()
        {
            Light.DOFade(1, 1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            NotesFly(Notes[0].rectTransform, 30, 60, 2);
            NotesFly(Notes[1].rectTransform, 25, 50, 3);
            NotesFly(Notes[2].rectTransform, 15, 40, 2);

            for (int i = 0; i < m_Random.Length; i++)
            {
                m_Random[i] = rm.Next(0, 4);          
            }
        }
        public void AddOperation()
        {
            // Counts calls. The fourth call and every later one set PickAll.
            click++;
            if (click > 3)
            {
                GameDataManager.SetOperation("PickAll");
            }
        }

        #region 各种道具产生碰撞在大嘴巴上
        public void Btn_BigMom()
        {
            // Each direction item reveals one m_Directions button, using the same 0 up, 1 down, 2
            // left, 3 right order as the direction codes.
            if (Bag.IsSelect("M14Shang"))//上按钮
            {
                Bag.UseItem(true);
                m_Directions[0].SetActive(true);
            }
            else if (Bag.IsSelect("M14Xia"))//下按钮
            {
                Bag.UseItem(true);
                m_Directions[1].SetActive(true);
            }
            else if (Bag.IsSelect("M14Zuo"))//左按钮
            {
                Bag.UseItem(true);
                m_Directions[2].SetActive(true);
            }
            else if (Bag.IsSelect("M14You"))//右按钮
            {
                Bag.UseItem(true);
                m_Directions[3].SetActive(true);
            }
            // Runs even when no item was used, so a tap on BigMom with all four buttons already
            // shown still sets GetAllButton.
            Judge();
        }

        #endregion
        void Judge()
        {
            // isActiveAndEnabled also requires the parent objects to be active.
            if (m_Directions[0].isActiveAndEnabled && m_Directions[1].isActiveAndEnabled && m_Directions[2].isActiveAndEnabled && m_Directions[3].isActiveAndEnabled)
            {
                GameDataManager.SetOperation("GetAllButton");
            }
        }

        public void Btn_Rideo()
        {
            // Starting without all four buttons fails at once through NoButton.
            if (GameDataManager.GetOperation("GetAllButton"))
            {
                CompleteTween();        //动画上升；          
            }
            else
            {
                DoFail("NoButton");     //大嘴巴生气失败
            }
        }
        public void CompleteTween()
        {
            ScreenTouch(true);
            Rideo.raycastTarget = false;
            SoundManager.Instance.PlayEffect(SoundName.effect_Dance);
            for (int x = 0; x < Notes.Length; x++)
            {
                Notes[x].Show();
            }
            BigMom.raycastTarget = false;
            // IsRun makes Btn_Direction ignore presses during the demonstration. Playback starts
            // after a 1 s delay.
            IsRun = true;
            CoroutineManager.Instance.DelayStart(1f, () =>
            {
                m_RepeatTime = m_Random.Length;
                Play();
            });
        }
        void Update()
        {
            // When the countdown passes zero, DoFail sets waitTime to 0, so the timeout fires only
            // once.
            if (waitTime > 0)
            {
                waitTime -= Time.deltaTime;
            }
            if (waitTime < 0)
            {
                DoFail("BATTLEFail");
            }
        }
        #region ----------------------------------------动态图----------------------------------------
        //按钮方向点击函数
        public void Btn_Direction(int index)
        {
            if (IsRun)
            {
                return;
            }
            SoundManager.Instance.PlayEffect(SoundName.common_button);

            //这里是给m_Click数组赋值；上为0；下为1；左为2；右为3
            m_Click[ClickNumber] = index;
            ClickNumber++;
            // Every press restarts the 3 s window for the next one. For example, a fifth press 2.9
            // s after the fourth is accepted, but waiting 3.1 s fails.
            waitTime = 3;
            // After the sixth press, ClickNumber is 6, so the timer is cleared and the presses are
            // replayed. Play sets IsRun, so further presses return early during the replay.
            if (ClickNumber > m_Random.Length - 1)
            {
                waitTime = 0;
                Play();
            }
        }

        public void Play()
        {
            IsRun = true;
            // Started by name so that Stop can end it with the same string.
            StartCoroutine("AnimStart");   //Start的协程。
        }

        public void Stop()
        {
            IsRun = false;
            StopCoroutine("AnimStart");
        }
        /// <summary>
        /// Chooses the image and frame set for the current step, then advances m_ActionIndex. In
        /// the player phase it also turns off raycasts on the direction buttons for the replay.
        /// </summary>
        void Begin()
        {

            if (WhichPerson == 0)//WhichPerson是最开始声明的一个参数，参数值为0或者为1；
            {
                AnimImage = Person;
                //任然是上下左右赋值
                switch (m_Random[m_ActionIndex])
                {
                    case 0:
                        AnimSprites = PersonUp;
                        break;
                    case 1:
                        AnimSprites = PersonDown;
                        break;
                    case 2:
                        AnimSprites = PersonLeft;
                        break;
                    case 3:
                        AnimSprites = PersonRight;
                        break;
                }
                m_ActionIndex += 1;//表示人物的走一动事件为单位时间
            }
            else
            {
                for (int i = 0; i < m_Directions.Length; i++)
                {
                    m_Directions[i].raycastTarget = false;
                }
                AnimImage = m_Control;
                switch (m_Click[m_ActionIndex])
                {
                    case 0:
                        AnimSprites = ControlUp;
                        break;
                    case 1:
                        AnimSprites = ControlDown;
                        break;
                    case 2:
                        AnimSprites = ControlLeft;
                        break;
                    case 3:
                        AnimSprites = ControlRight;
                        break;
                }
                m_ActionIndex += 1;
            }
        }
        //动画结束
        void End()
        {
            //如果记忆存储的是人物的动画
            if (WhichPerson == 0)
            {
                // The demonstration has ended: the screen unlocks, the step index resets and the
                // player takes over with the 3 s timer running.
                ScreenTouch(false);
                Person.sprite = PersonStand;
                IsRun = false;
                m_ActionIndex = 0;
                WhichPerson = 1;
                waitTime = 3;
                for (int i = 0; i < m_Directions.Length; i++)
                {
                    m_Directions[i].raycastTarget = true;
                }
            }
            else
            {
                //就只是将播放的图退回到默认的样式里面
                m_Control.sprite = ControlStand;
                // The first mismatched slot fails. For example, m_Random {2,0,...} with m_Click
                // {2,1,...} fails at slot 1.
                for (int i = 0; i < m_Random.Length; i++)
                {
                    if (m_Click[i] != m_Random[i])
                    {
                        DoFail("BATTLEFail");
                        return;
                    }
                }
                // Success is reported after a 1 s pause, and SuccNumber lets only the first such
                // callback call Succ.
                CoroutineManager.Instance.DelayStart(1, () =>
                       {
                           SuccNumber++;
                           if (SuccNumber == 1)
                           {
                               Succ();
                           }

                       });
            }
        }

        IEnumerator AnimStart()

        {

            // One outer pass per step, m_RepeatTime in total. Each frame of the chosen set shows
            // for 0.3 s, so a four-frame set takes 1.2 s.
            for (int i = m_RepeatTime; i > 0; i--)

            {

                Begin();

                for (int j = 0; j < AnimSprites.Length; j++)

                {

                    AnimImage.sprite = AnimSprites[j];

                    // Resizes the image to each frame's own sprite size.
                    AnimImage.SetNativeSize();

                    if (AnimSprites[j] == Person)
                    {

                        yield return new WaitForSeconds(0.3f);
                    }
                    else
                    {
                        yield return new WaitForSeconds(0.3f);

                    }
                }

            }

            // Runs only after every step has played, so End always sees m_ActionIndex at the end
            // of the sequence.
            End();//这里是播放完动画之后，人物回到站的状态。

        }



        #endregion



        public override void DoFail(string operationName)
        {
            base.DoFail(operationName);

            // Clears the timer so Update does not call DoFail again.
            waitTime = 0;
            //BATTLE
            if (operationName == "BATTLEFail")
            {
                //控制按钮失效
                for (int i = 0; i < m_Directions.Length; i++)
                {
                    m_Directions[i].raycastTarget = false;
                }
                BigMom.SetActive(false);
                ControlFail.SetActive(true);
                SoundManager.Instance.PlayEffect(SoundName.effect_BigmomPain);
                // The result window opens 3 s after the failure.
                CoroutineManager.Instance.DelayStart(3f, () =>
                {
                    Window_Result.Fail(25);
                });

                AddStartCollect(12, 1);
            }
            else if (operationName == "NoButton")
            {
                //控制按钮失效
                for (int i = 0; i < m_Directions.Length; i++)
                {
                    m_Directions[i].raycastTarget = false;
                }
                BigMom.SetActive(false);
                // BigMomHold shows for 1 s before switching to ControlFail. The result still opens
                // at 3 s.
                BigMomHold.SetActive(true);
                CoroutineManager.Instance.DelayStart(1f, () =>
                {
                    BigMomHold.SetActive(false);
                    ControlFail.SetActive(true);
                    SoundManager.Instance.PlayEffect(SoundName.effect_BigmomPain);
                });

                CoroutineManager.Instance.DelayStart(3f, () =>
                {
                    Window_Result.Fail(25);
                });

                AddStartCollect(12, 1);
            }
        }

        public override void Succ()
        {
            base.Succ();
            waitTime = 0;
            // Hides the direction buttons and Boy. PersonFail slides to x = -500 from 0.5 s,
            // BigMom hides at 2 s, and the result opens at 6 s.
            for (int i = 0; i < m_Directions.Length; i++)
            {
                m_Directions[i].SetActive(false);
            }
            Boy.SetActive(false);
            SoundManager.Instance.PlayEffect(SoundName.effect_男生跪地);
            PersonFail.SetActive(true);
            DelayStart(0.5f, () =>
            {
                PersonFail.rectTransform.DOAnchorPos(new Vector2(-500, PersonFail.rectTransform.anchoredPosition.y), 1f).SetEase(Ease.Linear);
                missComplete.Complete();
            });
            DelayStart(2f, () =>
              {
                  BigMom.SetActive(false);
              });

            DelayStart(6, () =>
              {
                  //打开结算界面
                  Window_Result.Succ();
              });
        }
    }
}
