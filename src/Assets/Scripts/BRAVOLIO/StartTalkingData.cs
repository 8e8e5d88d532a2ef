/*
 * Starts an analytics session once the device has a network connection, and forwards mission and
 * ad events to the analytics SDK. Init checks reachability: with a network it starts at once,
 * otherwise it sets isTimer and FixedUpdate polls about every three seconds until a connection
 * appears. The start sends a channel name derived from GameDataManager.m_Platform and registers
 * the device ID as an anonymous account. IsStartTalking lets the start run only once and gates
 * SetLevel. The static reporters reach the component through the lazily created Instance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BRAVOLIO
{
    public class StartTalkingData : MonoBehaviour
    {
        private static StartTalkingData m_Instance;


        /// <summary>
        /// Created on first access by adding the component to GameManager's object, so its
        /// FixedUpdate runs there and later accesses reuse the same component.
        /// </summary>
        public static StartTalkingData Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = GameManager.Instance.gameObject.AddComponent<StartTalkingData>();
                }
                return m_Instance;
            }
        }

        private bool isTimer = false;
        private bool IsHaveNetWork;
        private bool IsStartTalking;
        private float nextCheckTime;
        private string Platform;
        public void Init()
        {
            if (Instance == null)
            {
                return;
            }

            Debug.Log("   统计初始化   ");
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                // nextCheckTime is an absolute Time.time value, so 3 means the first poll runs
                // once the game clock passes three seconds, or on the next fixed step if it
                // already has.
                nextCheckTime = 3;
                isTimer = true;
                // 没有网络
            }
            else
            {
                IsHaveNetWork = true;
                CheckNetWorkStartTalkingData();
                // 有网络
            }
        }

        private void FixedUpdate()
        {
            // When the deadline has passed, nextCheckTime is set to 0, which is the trigger for a
            // poll. Each poll schedules the next one three seconds ahead: a poll at Time.time 3.02
            // sets the next deadline to 6.02.
            float second = nextCheckTime - Time.time;
            if (second < 0)
            {
                nextCheckTime = 0;
            }
            if (nextCheckTime == 0 && isTimer)
            {
                HaveNetWork();
                nextCheckTime = Time.time + 3;
            }
        }

        void HaveNetWork()
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                IsHaveNetWork = false;
                // 没有网络
            }
            else
            {
                IsHaveNetWork = true;
                CheckNetWorkStartTalkingData();
            }
        }

        void CheckNetWorkStartTalkingData()
        {
            // The start runs only once because IsStartTalking blocks repeats, and clearing isTimer
            // stops FixedUpdate from polling.
            if (IsHaveNetWork && !IsStartTalking)
            {
                OnStartTalkingData();
                isTimer = false;
                IsStartTalking = true;
            }
        }

        void OnStartTalkingData()
        {
            // Maps the platform enum to the channel string sent with the start. If none of the
            // listed values matches, Platform keeps its previous value, which is null on the first
            // start.
            if (GameDataManager.m_Platform == GamePlatform.TapTap)
            {
                Platform = "TapTap";
            }
            else if (GameDataManager.m_Platform == GamePlatform.Google)
            {
                Platform = "Google";
            }
            else if (GameDataManager.m_Platform == GamePlatform.MaoZhua)
            {
                Platform = "MaoZhua";
            }
            else if (GameDataManager.m_Platform == GamePlatform.P233)
            {
                Platform = "233";
            }
            else if (GameDataManager.m_Platform == GamePlatform.P3839)
            {
                Platform = "3839";
            }
            else if (GameDataManager.m_Platform == GamePlatform.P360GameHall)
            {
                Platform = "360GameHall";
            }
            else if (GameDataManager.m_Platform == GamePlatform.Oppo)
            {
                Platform = "Oppo";
            }
            else if (GameDataManager.m_Platform == GamePlatform.Vivo)
            {
                Platform = "Vivo";
            }
            Debug.Log(" 渠道 " + Platform);
            TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", Platform);
            SetAccount();
        }

        public void SetAccount()
        {
            Debug.Log("TalkingDataGA.GetDeviceId()" + TalkingDataGA.GetDeviceId() +"CurrentBundleVersion.version" + CurrentBundleVersion.version);
            // The device ID serves as an anonymous account ID, and the bundle version goes into
            // the game server field.
            var account = TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId());
            account.SetAccountType(AccountType.ANONYMOUS);
            account.SetGameServer(CurrentBundleVersion.version);
        }

        public void SetLevel(int level)
        {
            // Level updates are dropped until the session has started.
            if (IsStartTalking && Instance != null)
            {
                var account = TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId());
                account.SetAccountType(AccountType.ANONYMOUS);
                account.SetLevel(level);
            }
        }

        public static void TalkingDataBegin()
        {
            // The mission enum is zero-based and the label uses value + 1, so enum value 0 is
            // reported as mission 1. A current mission must exist, since it is read before the
            // Instance check.
            int missionId = (int)MissionManager.Instance.m_MissionNow.m_MissionName;
            if (Instance != null)
            {
                TDGAMission.OnBegin("关卡" + (missionId + 1));
            }
        }

        public static void TalkingDataSuccess()
        {
            int missionId = (int)MissionManager.Instance.m_MissionNow.m_MissionName;
            if (Instance != null)
            {
                TDGAMission.OnCompleted("关卡" + (missionId + 1));
            }
        }

        public static void TalkingDataFailed()
        {
            int missionId = (int)MissionManager.Instance.m_MissionNow.m_MissionName;
            if (Instance != null)
            {
                TDGAMission.OnFailed("关卡" + (missionId + 1), "关卡失败");
            }
        }

        public static void TalkingDataFailed(int FailIndex)
        {
            int missionId = (int)MissionManager.Instance.m_MissionNow.m_MissionName;
            if (Instance != null)
            {
                TDGAMission.OnFailed("关卡" + (missionId + 1), "失败ID " + FailIndex);
            }
        }

        public static void TalkingDataWatchAd(string text = null)
        {
            int missionId = (int)MissionManager.Instance.m_MissionNow.m_MissionName;
            if (Instance != null)
            {
                // Each ad view is reported three ways: a one-unit currency reward, a custom event
                // with count 1, and a one-unit item purchase named by text plus the one-based
                // mission number. A null text adds nothing before the number.
                TDGAVirtualCurrency.OnReward(1, "看广告得金币");

                var key = new System.Collections.Generic.Dictionary<string, object>();
                key.Add("看广告得金币", 1);

                TalkingDataGA.OnEvent("看广告得金币", key);
                TDGAItem.OnPurchase(text + (missionId + 1), 1, 1);
            }
        }

        public static void TalkingDataWatchAd(int CollectIndex)
        {
            if (Instance != null)
            {
                TDGAVirtualCurrency.OnReward(1, "看广告得金币");

                var key = new System.Collections.Generic.Dictionary<string, object>();
                key.Add("看广告得金币", 1);

                TalkingDataGA.OnEvent("看广告得金币", key);
                // Same reporting as the other overload, but the item name carries the collection
                // index and no mission is read.
                TDGAItem.OnPurchase("收集界面_ 收集ID " + CollectIndex, 1, 1);
            }
        }
    }
}
