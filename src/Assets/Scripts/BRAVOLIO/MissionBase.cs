/*
 * Defines the mission list and the base class that missions derive from. Open brings the mission
 * to the front, activates it, loads the bag and then chooses between a banner ad, an appraise
 * window and an interstitial tip. DoFail and Succ share the IsEnd flag, so the base logic of only
 * the first call runs. The collect helpers save progress keyed by mission and index.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;

namespace BRAVOLIO
{
    /// <summary>
    /// 任务列表
    /// </summary>
    public enum MissionName
    {
        /// <summary>
        /// Members are not in numeric order, so a value's integer is not its mission number. For
        /// example, Mission6 is 4 and Mission5 is 10, and inserting a member shifts every later
        /// value.
        /// </summary>
        Mission1,
        Mission2,
        Mission3,
        Mission4,
        Mission6,
        Mission7,
        Mission11,
        Mission8,
        Mission9,
        Mission10,
        Mission5,
        Mission14,
        Mission19,
        Mission24,
        Mission29,
        Mission16,
        Mission17,
        Mission18,
        Mission12,
        Mission13,
        Mission30,
        Mission28,
        Mission27,
        Mission21,
        Mission22,
        Mission23,
        Mission25,
        Mission26,
        Mission20,
        Mission15,
        主页,
        Gallery,
        World
    }
    /// <summary>
    /// 任务基类
    /// </summary>
    public class MissionBase : GameBase
    {
        /// <summary>
        /// 任务名
        /// </summary>
        public MissionName m_MissionName { get; private set; }

        /// <summary>
        /// Set by the first DoFail or Succ call, after which the base versions of both return at
        /// once.
        /// </summary>
        protected bool IsEnd;
        internal Dictionary<string, bool> m_OperationDic = new Dictionary<string, bool>();

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="Name"></param>
        public virtual void Init(MissionName Name)
        {
            m_MissionName = Name;
        }

        /// <summary>
        /// 打开
        /// </summary>
        public virtual void Open()
        {
            transform.SetAsLastSibling();
            gameObject.SetActive(true);
            GetBag();
            StartTalkingData.TalkingDataBegin();

            //显示横幅广告
            if (AdManager.Instance != null && !GameDataManager.IsWhiteBag && m_MissionName != MissionName.主页)
            {
                AdManager.Instance.ShowBannerAd(false);
            }

            if (!GameDataManager.IsAppraise)
            {
                // Until IsAppraise is set, missions 5, 10, 15 and 20 open the appraise window in
                // place of the interstitial tip.
                if (m_MissionName == MissionName.Mission5 || m_MissionName == MissionName.Mission10 || m_MissionName == MissionName.Mission15 || m_MissionName == MissionName.Mission20)
                {
                    WindowManager.Instance.OpenWindow<Window_Appraise>(WindowName.Window_Appraise).ShowAppraise();
                }
                else
                {
                    OpenShowAd();
                }
            }
            else
            {
                OpenShowAd();
            }

        }

        /// <summary>
        /// The tip window appears only when an interstitial is ready and the mission is not 主页. The
        /// ad itself is shown from the tip's callback.
        /// </summary>
        void OpenShowAd()
        {
            //展示插页广告
            if (AdManager.Instance.IsInterAdOk() && m_MissionName != MissionName.主页)
            {
                WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowInterAdTip(() =>
                {
                    AdManager.Instance.ShowInterstitialAd_WaitTime(false);
                });
            }
        }

        /// <summary>
        /// 关闭界面
        /// </summary>
        public virtual void Close()
        {
            AdManager.Instance.HideBannerAd();
            gameObject.SetActive(false);
            MissionManager.Instance.ClearAll();
            WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).Clear();
        }
        /// <summary>
        /// 成功
        /// </summary>
        /// <param name="Time">延时 默认为0</param>
        public void Success(float Time = 0)
        {
            // The loading background becomes a raycast target before the delay, so it stays set
            // while the result window waits to open.
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            CoroutineManager.Instance.DelayStart(Time, () =>
            {
                WindowManager.Instance.OpenWindow<Window_Result>(WindowName.Window_Result).Success();
            });
        }
        /// <summary>
        /// 失败
        /// </summary>
        /// <param name="Time">延时 默认为0</param>
        public void Failed(float Time = 0)
        {
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            CoroutineManager.Instance.DelayStart(Time, () =>
            {
                WindowManager.Instance.OpenWindow<Window_Result>(WindowName.Window_Result).Failed();
            });
        }

        public void Btn_PanelClose()
        {
            MissionManager.Instance.ClosePanel();
        }
        /// <summary>
        /// 切换对话框
        /// </summary>
        /// <param name="Trans"></param>
        /// <param name="Texts"></param>
        public void StartChat(RectTransform[] Trans, Text[] Texts, int[] ChatSide, string[] ChatIndex, Action FinishCallBack)
        {
            // Each line is scheduled at the running total Time, which then grows by one second
            // plus the line's typing time (text length × AppConst.ChatSpeed). For example, with
            // lines of 10 and 20 characters and a speed of 0.1, they start at 0 s and 2 s, and
            // FinishCallBack runs at 5 s. ChatSide must have at least as many entries as
            // ChatIndex.
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            float Time = 0;
            for (int i = 0; i < ChatIndex.Length; i++)
            {
                // Copied per iteration because the for-loop variable is shared, and each delayed
                // callback needs its own index.
                int index = i;
                string Content = LanguageManager.Instance.GetText(ChatIndex[i]);
                float ChatTime = Content.Length * AppConst.ChatSpeed;

                CoroutineManager.Instance.DelayStart(Time, () =>
                {
                    //对话内容依次展示
                    if (index == 0)
                    {
                        // The bubble for ChatSide[index] is scaled up on the first line, or when
                        // the side differs from the previous line, which also scales the old
                        // bubble down.
                        Trans[ChatSide[index]].DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
                    }
                    else if (ChatSide[index] != ChatSide[index - 1])
                    {
                        Trans[ChatSide[index - 1]].DOScale(Vector3.zero, 0.25f);
                        Trans[ChatSide[index]].DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
                    }
                    Texts[ChatSide[index]].SetChatText(Content, ChatTime);
                });
                Time += 1 + ChatTime;
            }

            CoroutineManager.Instance.DelayStart(Time, () =>
            {
                FinishCallBack();
            });
        }

        /// <summary>
        /// 任务失败
        /// </summary>
        /// <param name="operationName"></param>
        public virtual void DoFail(string operationName)//任务失败
        {
            // Only the first ending call sets IsEnd and blocks touch.
            if (IsEnd) return;
            IsEnd = true;
            ScreenTouch(true);
        }

        /// <summary>
        /// 任务成功
        /// </summary>
        public virtual void Succ()//任务成功
        {
            if (IsEnd) return;
            IsEnd = true;
            ScreenTouch(true);
            SoundManager.Instance.SetBGM(0.4f);
        }
        /// <summary>
        /// 添加主页收集品
        /// </summary>
        /// <param name="CollectIndex"></param>
        public virtual void AddCollect(int CollectIndex)
        {
            // The key is saved only when it is not already stored, so repeat calls keep the first
            // save.
            bool IsFind = GameDataManager.GetCollectData("Collect" + CollectIndex, false);
            if (!IsFind)
            {
                GameDataManager.SaveCollect("Collect" + CollectIndex, "1");
            }
        }

        /// <summary>
        /// 添加角色界面收集品
        /// </summary>
        /// <param name="Mission"></param>
        /// <param name="CollectIndex"></param>
        public virtual void AddStartCollect(int Mission, int CollectIndex)
        {
            // The key joins both numbers, so mission 10 with index 3 gives "M10Collect3"; the
            // mission number is also passed on its own.
            GameDataManager.AddCollect("M" + Mission + "Collect" + CollectIndex, Mission);
        }

        /// <summary>
        /// 便利贴绕圈
        /// </summary>
        /// <param name="Note"></param>
        /// <param name="X"></param>
        /// <param name="Y"></param>
        /// <param name="Time"></param>
        public void NotesFly(RectTransform Note, float X = 30, float Y = 60, float Time = 2)
        {
            // Builds the same four-point loop as MissComplete.NotesAround, but with a new array on
            // each call, so notes never share path points.
            Vector3[] NotesV3 = new Vector3[4];
            NotesV3[0] = new Vector3(Note.anchoredPosition.x + X, Note.anchoredPosition.y - X);
            NotesV3[1] = new Vector3(Note.anchoredPosition.x, Note.anchoredPosition.y - Y);
            NotesV3[2] = new Vector3(Note.anchoredPosition.x - X, Note.anchoredPosition.y - X);
            NotesV3[3] = new Vector3(Note.anchoredPosition.x, Note.anchoredPosition.y);
            Note.DOLocalPath(NotesV3, Time, PathType.CatmullRom, PathMode.Full3D).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
        }

        protected void GameFail(int index)
        {
            Window_Result.Fail(index);
        }

        /// <summary>
        /// 商人
        /// </summary>
        public virtual void Btn_Man()
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_商人);
        }
    }
}
