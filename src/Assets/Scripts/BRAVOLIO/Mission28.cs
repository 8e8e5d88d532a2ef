/*
 * Runs a memory dance scene: the person figure performs six random moves, then the player repeats
 * them with four shuffled direction buttons, and the m_Control image replays the input. Both
 * playbacks use one coroutine: Play starts AnimStart, which calls Begin for each step to pick the
 * image and frame sequence, shows each frame DanceTime apart, and finally calls End. WhichPerson
 * chooses the phase. End of the demo switches to input, spins the arrows for three seconds and
 * wires the buttons through SetDirection; End of the replay compares m_Click with m_Random and
 * calls Succ or DoFail. IsRun and the "BoyDanceOver" operation flag gate Btn_Direction, so input
 * is taken only between the two playbacks.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BRAVOLIO
{
    /// <summary>
    /// 方向键 
    /// </summary>
    public class Mission28 : MissionBase
    {
        public Image Rideo;
        public Image BigMom;
        public Image Boy;
        public Image[] Notes;
        public Image[]                  m_Directions;               //当前任务方向标
        /// <summary>
        /// m_Directions are hidden when input begins; m_DirectionsActive are the four clickable
        /// buttons, turned and wired by SetDirection and shown after the spin.
        /// </summary>
        public Image[]                  m_DirectionsActive;         //当前任务方向标
        public Sprite[]                 m_DirectionsSprites;        //不被遮挡的方向标图片
        public Sprite[]                 m_PressSprites;             //被遮挡后方向标高亮显示图片
        /// <summary>
        /// Spinning arrows shown during the 3 s between the demo and input. They are indexed up to
        /// m_Directions.Length, so there must be at least that many.
        /// </summary>
        public RectTransform[]          m_DirectionsRotes;          //方向标
        public MissComplete missComplete;


        /// <summary>
        /// 动画
        /// </summary>
        private float                   m_PlaySpd = 0.2F;           //动画播放速度
        private Image                   AnimImage;                  //动画显示图片
        private Sprite[]                AnimSprites;                //动画序列帧图片

        /// <summary>
        /// 人物动作
        /// </summary>
        /// 
        public Image                    Person;                  //人物

        /// <summary>
        /// Shown in place of Boy by Succ and slid off to x = -500.
        /// </summary>
        public Image                    PersonFail;                  //人物
        public Sprite                   PersonStand;                //人物站立图片
        /// <summary>
        /// Each move is a frame sequence played in order by AnimStart; codes map as 0 up, 1 down, 2
        /// left, 3 right.
        /// </summary>
        public Sprite[]                 PersonUp;                   //人物向上动作图片
        public Sprite[]                 PersonDown;                 //人物向下动作图片
        public Sprite[]                 PersonLeft;                 //人物向左动作图片
        public Sprite[]                 PersonRight;                //人物向右动作图片

        /// <summary>
        /// 控制动作
        /// </summary>
        public Image                    m_Control;                  //控制
        public Sprite                   ControlStand;               //控制站立图片
        public Image ControlFail;
        /// <summary>
        /// Control sequences use the same code order as the person's, so a correct replay mirrors
        /// the demo.
        /// </summary>
        public Sprite[]                 ControlUp;                  //控制向上动作图片
        public Sprite[]                 ControlDown;                //控制向下动作图片
        public Sprite[]                 ControlLeft;                //控制向左动作图片
        public Sprite[]                 ControlRight;               //控制向右动作图片



        /// <summary>
        /// 随机
        /// </summary>
        private int[]                   m_Random = new int[6];     //随机数,生成对象位置

        /// <summary>
        /// Filled by Btn_Direction in press order and compared slot by slot with m_Random, whose
        /// six codes in 0–3 choose the demo moves.
        /// </summary>
        private int[]                   m_Click = new int[6];        //点击数,记录点击来保障顺序正确
        /// <summary>
        /// Never reset; reaching 6 starts the replay.
        /// </summary>
        private int                     ClickNumber;                //点击次数
        /// <summary>
        /// Counted 1 s after a correct replay; Succ runs when it reaches 1.
        /// </summary>
        private int                     SuccNumber;                 //成功环节次数

        /// <summary>
        /// Seconds per frame: 0.5 in the demo, lowered to 0.3 by End for the replay.
        /// </summary>
        private float                   DanceTime = 0.5f;           //跳舞间隔时间
        /// <summary>
        /// 0 while the person demos from m_Random, 1 while m_Control replays m_Click.
        /// </summary>
        private int                     WhichPerson;                //记录人物动作执行轮数
        private int                     WhichAction;                //随机动作

        /// <summary>
        /// Steps per playback. Set to 6 when the dance starts and reused unchanged by the replay.
        /// </summary>
        private int                     m_RepeatTime;               //随机生成次数
        private System.Random           rm = new System.Random();
        /// <summary>
        /// Direction code for each of the four buttons, read by SetDirection.
        /// </summary>
        List<int> m_ButtonDirections;

        /// <summary>
        /// True while a playback runs or is about to start; Btn_Direction refuses presses while it
        /// is set.
        /// </summary>
        private bool                    IsRun;      //5个箭头转圈
        private float waitTime;    //用于骑摩托 计时
        /// <summary>
        /// Step index into m_Random or m_Click. Begin advances it and End resets it after the demo.
        /// </summary>
        private int                     m_ActionIndex;              //当前动作序号

        void Start()
        {
            NotesFly(Notes[0].rectTransform, 30, 60, 2);         //30度 60度 间隔时间
            NotesFly(Notes[1].rectTransform, 25, 50, 3);
            NotesFly(Notes[2].rectTransform, 15, 40, 2);

            for (int i = 0; i < 6; i++)
            {
                // Next excludes its upper bound, so each code is 0, 1, 2 or 3.
                m_Random[i] = rm.Next(0, 4);//0-3
            }
            // SetDirection reads indices 0–3 of this list and only acts on codes 0–3.
            m_ButtonDirections = GetRandom.RandomNumber(4, 0, 3);
        }

        #region 触发开始跳舞
        public void Btn_Rideo()
        {
            CompleteTween();
        }
        public void CompleteTween()
        {
            ScreenTouch(true);
            // The start target and BigMom stop taking raycasts, so the dance cannot be triggered
            // twice.
            Rideo.raycastTarget = false;
            SoundManager.Instance.PlayEffect(SoundName.effect_Dance);
            for (int i = 0; i < Notes.Length; i++)
            {
                Notes[i].Show();
            }
            BigMom.raycastTarget = false;

            IsRun = true;//开始转圈 在这里设置是为了免得跳舞中转圈频繁调用
            //这里想只在这里跳一次所以用委托 错开update首帧触发
            CoroutineManager.Instance.DelayStart(1, () =>
            {
                // The replay reuses this count, so it also runs six steps.
                m_RepeatTime = m_Random.Length;
                Play();
            });
        }
        #endregion

        void Update()
        {
            // Only counts waitTime down; nothing here acts when it runs out.
            if (waitTime > 0)
            {
                waitTime -= Time.deltaTime;
            }

            if (waitTime < 0)
            {
            }
        }


        #region 按钮方向触发
        public void Btn_Direction(int index)
        {
            // Ignores presses until End has finished the demo, and while a playback runs.
            if (!GameDataManager.GetOperation("BoyDanceOver"))
                return;
            if (IsRun)//跳舞中
            {
                return;
            }
            SoundManager.Instance.PlayEffect(SoundName.common_button);
            // Example: with m_Random {2,0,3,1,1,0} the presses must arrive as 2,0,3,1,1,0. The
            // sixth press sets ClickNumber to 6 and starts the replay.
            m_Click[ClickNumber] = index;       //用登记点击方向
            ClickNumber++;

            if (ClickNumber > m_Random.Length - 1) //.表示长度
            {
                // Play sets IsRun and the replay branch of End never clears it, so no seventh
                // press reaches m_Click.
                Play();//开始跳舞
            }
        }
        #endregion
        #region 动画系统
        public void Play()
        {
            IsRun = true;
            // The coroutine is started by name, which is why Stop can end it with the same string.
            StartCoroutine("AnimStart");
        }
        public void Stop()
        {
            IsRun = false;
            StopCoroutine("AnimStart");
        }
        private void Begin()
        {

            // Picks the image and frame sequence for the step at m_ActionIndex, then advances the
            // index for the next step.
            if (WhichPerson == 0)
            {
                AnimImage = Person;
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
                m_ActionIndex++;
            }
            else
            {

                // The buttons stop taking clicks once the replay begins.
                for (int i = 0; i < m_DirectionsActive.Length; i++)
                {
                    m_DirectionsActive[i].raycastTarget = false;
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
                m_ActionIndex++;
            }

        }
        private void End()
        {
            if (WhichPerson == 0)//人结束
            {
                Person.sprite = PersonStand;
                // Clearing IsRun lets Btn_Direction record input, and WhichPerson 1 makes the next
                // playback read m_Click.
                IsRun = false;//解开跳舞
                m_ActionIndex = 0;
                WhichPerson = 1;//换成控制
                waitTime = 3;
                DanceTime = 0.3f;
                GameDataManager.SetOperation("BoyDanceOver");
                //显示箭头出来  控制跳舞

                ScreenTouch(true);
                for (int i = 0; i < m_Directions.Length; i++)
                {
                    m_Directions[i].SetActive(false);
                }
                SetDirection();
                for (int i = 0; i < m_Directions.Length; i++)
                {
                    m_DirectionsRotes[i].gameObject.SetActive(true);
                }
                // 360 * 6 with FastBeyond360 gives six full turns in waitTime (3 s), alternating
                // direction from one arrow to the next.
                m_DirectionsRotes[0].DOLocalRotate(new Vector3(0, 0, 360 * 6), waitTime, RotateMode.FastBeyond360).SetEase(Ease.Linear);   //立旋6圈用3秒
                m_DirectionsRotes[1].DOLocalRotate(new Vector3(0, 0, -360 * 6), waitTime, RotateMode.FastBeyond360).SetEase(Ease.Linear);  //立旋6圈用3秒
                m_DirectionsRotes[2].DOLocalRotate(new Vector3(0, 0, 360 * 6), waitTime, RotateMode.FastBeyond360).SetEase(Ease.Linear);   //立旋6圈用3秒
                m_DirectionsRotes[3].DOLocalRotate(new Vector3(0, 0, -360 * 6), waitTime, RotateMode.FastBeyond360).SetEase(Ease.Linear);    //立旋6圈用3秒
                // After the spin, input is allowed again, the wired buttons appear and the
                // spinning arrows hide.
                DelayStart(waitTime, () =>
                {
                    ScreenTouch(false);
                    for (int i = 0; i < m_DirectionsActive.Length; i++)//显示方向
                    {
                        m_DirectionsActive[i].SetActive(true);
                    }
                    for (int i = 0; i < m_Directions.Length; i++)
                    {
                        m_DirectionsRotes[i].gameObject.SetActive(false);
                    }
                });

            }
            else//控制结束
            {
                m_Control.sprite = ControlStand;


                //检查顺序是否正确
                for (int i = 0; i < m_Random.Length; i++)
                {
                    if (m_Click[i] != m_Random[i])
                    {
                        DoFail("BATTLEFail");
                        return;
                    }
                }
                // Success waits 1 s; SuccNumber == 1 lets this path call Succ only once.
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
        /// <summary>
        /// Runs m_RepeatTime steps, each showing its whole sequence. For example, six steps of four
        /// frames take 6 × 4 × 0.5 = 12 s in the demo and 7.2 s at 0.3 in the replay.
        /// </summary>
        IEnumerator AnimStart()
        {
            for (int i = m_RepeatTime; i > 0; i--)
            {
                Begin();
                for (int j = 0; j < AnimSprites.Length; j++)
                {
                    AnimImage.sprite = AnimSprites[j];
                    AnimImage.SetNativeSize();
                    if (AnimSprites[j] == Person)
                    {
                        yield return new WaitForSeconds(DanceTime);
                    }
                    else
                    {
                        yield return new WaitForSeconds(DanceTime);
                    }
                }
            }
            End();
        }

        #endregion

        /// <summary>
        /// 设置方向标
        /// </summary>
        private void SetDirection()
        {
            // Button i takes its rotation and click code from m_ButtonDirections[i]: 0 → 0°, 1 →
            // 180°, 2 → 90°, 3 → −90°. The code passed to Btn_Direction is the one later compared
            // with m_Random. Listeners are added rather than replaced, so repeated calls would
            // stack them; End's demo branch is the only caller and runs once, since WhichPerson
            // then stays 1.
            for (int i = 0; i < 4; i++)
            {
                switch (m_ButtonDirections[i])
                {
                    case 0://最左
                        m_DirectionsActive[i].rectTransform.DOLocalRotate(new Vector3(0, 0, 0), 0.1f).SetEase(Ease.Linear);
                        m_DirectionsActive[i].GetComponent<Button>().onClick.AddListener(() => { Btn_Direction(0); });//给按钮添加方向功能
                        break;
                    case 1://最右
                        m_DirectionsActive[i].rectTransform.DOLocalRotate(new Vector3(0, 0, 180), 0.1f).SetEase(Ease.Linear);
                        m_DirectionsActive[i].GetComponent<Button>().onClick.AddListener(() => { Btn_Direction(1); });
                        break;
                    case 2://上
                        m_DirectionsActive[i].rectTransform.DOLocalRotate(new Vector3(0, 0, 90), 0.1f).SetEase(Ease.Linear);
                        m_DirectionsActive[i].GetComponent<Button>().onClick.AddListener(() => { Btn_Direction(2); });
                        break;
                    case 3://下
                        m_DirectionsActive[i].rectTransform.DOLocalRotate(new Vector3(0, 0, -90), 0.1f).SetEase(Ease.Linear);
                        m_DirectionsActive[i].GetComponent<Button>().onClick.AddListener(() => { Btn_Direction(3); });
                        break;
                }
            }
            for (int i = 0; i < m_Directions.Length; i++)
            {
                m_Directions[i].SetNativeSize();
            }
        }



        public override void DoFail(string operationName)
        {
            base.DoFail(operationName);
            waitTime = 0;
            // Only BATTLEFail has its own sequence: the arrows stop taking raycasts, BigMom is
            // swapped for ControlFail, and the fail window opens after 3 s.
            if (operationName == "BATTLEFail")
            {
                for (int i = 0; i < m_Directions.Length; i++)
                {
                    m_Directions[i].raycastTarget = false;
                }
                BigMom.SetActive(false);
                ControlFail.SetActive(true);
                SoundManager.Instance.PlayEffect(SoundName.effect_BigmomPain);
                CoroutineManager.Instance.DelayStart(3f, () =>
                {
                    Window_Result.Fail(25);
                });
                AddStartCollect(22,1);
            }
        }

        public override void Succ()
        {
            base.Succ();
            waitTime = 0;
            // Timeline: at 0.5 s PersonFail slides to x = -500 over 1 s and missComplete
            // completes, BigMom hides at 2 s, and the success window opens at 6 s.
            for (int i = 0; i < m_Directions.Length; i++)
            {
                m_Directions[i].raycastTarget = false;
            }
            Boy.SetActive(false);
            PersonFail.SetActive(true);
            SoundManager.Instance.PlayEffect(SoundName.effect_男生跪地);
            DelayStart(0.5f, () =>
            {
                PersonFail.rectTransform.DOAnchorPos(new Vector2(-500, PersonFail.rectTransform.anchoredPosition.y), 1f).SetEase(Ease.Linear);//Linear匀速
                missComplete.Complete();
            });

            DelayStart(2, () =>
            {
                BigMom.SetActive(false);
            });
            DelayStart(6, () =>
            {
                Window_Result.Succ();
            });
        }
    }
}
