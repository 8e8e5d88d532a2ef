/*
 * Bootstraps the game and drives its top-level flow. Awake registers the singleton that the other
 * managers attach to, starts async loads of every asset bundle, and waits in a coroutine until
 * none is pending. Init then builds the UI root and opens the logo transition. The remaining
 * methods switch between the start window and missions, and stop time on suspend and show the
 * pause window on resume. They also forward the Escape key to the SDK exit handler and open
 * external pages or the in-game more-games window depending on GameDataManager.m_Platform.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BRAVOLIO
{
    public class GameManager : MonoBehaviour
    {
        public static GameManager Instance { get; private set; }

        void Awake()
        {
            // Must be set before AssetBundleManager is touched, because its lazy Instance adds
            // itself to this object.
            Instance = this;

            Application.targetFrameRate = 30;
            Application.backgroundLoadingPriority = ThreadPriority.High;//加载优先级

            Application.runInBackground = true;

            AssetBundleManager.Instance.Init();

            // The cast to int[] succeeds only for an enum whose underlying type is int.
            int[] assetBundleNames = (int[])System.Enum.GetValues(typeof(AssetBundleNames));

            for (int i = 0; i < assetBundleNames.Length; ++i)
            {
                AssetBundleManager.Instance.LoadAssetBundleAsync((AssetBundleNames)assetBundleNames[i]);
            }
            // The coroutine's first check sees the requests just queued, so Init cannot run until
            // later frames' AssetBundleManager.Update calls have collected them all.
            StartCoroutine(WaitForLoadAllAssetBundles());
        }

        public void Init()
        {
            // Stores the first mission's enum name in PlayerPrefs with value 1.
            PlayerPrefs.SetInt(MissionName.Mission1.ToString(), 1);
            GameObject go = Instantiate(AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.gcwprefabs, "UIRoot"));
            UIRoot root = go.GetComponent<UIRoot>();
            root.Init();
            LogoTransition logo = LogoTransition.OpenLogoTransition();
            logo.IsGoStartWindow = true;
        }

        /// <summary>
        /// 等待加载完成所有AB包
        /// </summary>
        /// <returns></returns>
        private IEnumerator WaitForLoadAllAssetBundles()
        {
            // Polls once per frame. The flag clears only after AssetBundleManager.Update has moved
            // every finished request into its loaded table.
            while (AssetBundleManager.Instance.IsLoadAssetBundle)
            {
                yield return 0;
            }

            Init();
        }

        /// <summary>
        /// Gallery hides the bag's tip button. Every other mission shows it and turns on the SDK's
        /// network check.
        /// </summary>
        public void StartMission(MissionName MissionIndex)
        {
            WindowManager.Instance.CloseWindow(WindowName.Window_Start);
            WindowManager.Instance.OpenWindow<Window_Bag>(WindowName.Window_Bag);
            MissionManager.Instance.OpenMission(MissionIndex);
            if (MissionIndex == MissionName.Gallery)
            {
                Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
                bag.Btn_CloseBtnTip();
            }
            else
            {
                Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
                bag.Btn_OpenBtnTip();

                NorvarioSDK.Instance.StartNetWorkCheck = true;
            }
        }

        public void GoNext()
        {
            // Relies on enum order: the next mission is the current value plus one.
            MissionName Index = MissionManager.Instance.m_MissionNow.m_MissionName + 1;
            MissionManager.Instance.OpenMission(Index);
        }

        /// <summary>
        /// Index passed to the start window when leaving a mission.
        /// </summary>
        int BackMission;
        private int m_MissionCount = System.Enum.GetValues(typeof(MissionName)).Length;

        public void BackToStart()
        {
            BackMission = (int)MissionManager.Instance.m_MissionNow.m_MissionName;
            // Values at or past the enum's member count are clamped to that count. For example,
            // with 10 members a current value of 12 becomes 10.
            if (BackMission >= m_MissionCount)
            {
                BackMission = m_MissionCount;
            }
            MissionManager.Instance.CloseMissionNow();
            WindowManager.Instance.CloseWindow(WindowName.Window_Bag);
            WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start).RefreshMissionInfo(BackMission);

        }

        /// <summary>
        /// When true, the application has lost focus or is being suspended.
        /// </summary>
        /// <param name="value"></param>
        void OnApplicationPause(bool value)
        {
            // On suspend, nothing happens while the start, result, pause or already-bought window
            // is active. Otherwise time stops for the two platforms checked below during play, or
            // on any platform when AdManager allows a pause.
            if (value)
            {

                Window_Start startWindow = WindowManager.Instance.GetWindow<Window_Start>(WindowName.Window_Start);

                if (startWindow != null && startWindow.gameObject.activeInHierarchy)
                {
                    return;
                }

                Window_Result resultWindow = WindowManager.Instance.GetWindow<Window_Result>(WindowName.Window_Result);

                if (resultWindow != null && resultWindow.gameObject.activeInHierarchy)
                {
                    return;
                }

                Window_Pause pauseWindow = WindowManager.Instance.GetWindow<Window_Pause>(WindowName.Window_Pause);

                if (pauseWindow != null && pauseWindow.gameObject.activeInHierarchy)
                {
                    return;
                }

                Window_AlreadyBuyTip alrBuy = WindowManager.Instance.GetWindow<Window_AlreadyBuyTip>(WindowName.Window_AlreadyBuyTip);

                if (alrBuy != null && alrBuy.gameObject.activeInHierarchy)
                {
                    return;
                }

                // Without an AdManager no pause happens at all, even on the platforms checked
                // first.
                if (AdManager.Instance != null)
                {
                    if ((GameDataManager.m_Platform == GamePlatform.Oppo || GameDataManager.m_Platform == GamePlatform.Vivo) && GameDataManager.IsInGame)
                    {
                        // One-argument GamePause changes only Time.timeScale and leaves the sound
                        // setting as it was.
                        GameDataManager.GamePause(0);
                    }
                    else if (AdManager.Instance.CanShowPause())
                    {
                        GameDataManager.GamePause(0);
                    }
                }
            }
            else
            {
                // On resume the same window checks apply, and the pause window opens under the
                // same conditions that stopped time on suspend.
                Window_Start startWindow = WindowManager.Instance.GetWindow<Window_Start>(WindowName.Window_Start);

                if (startWindow != null && startWindow.gameObject.activeInHierarchy)
                {
                    return;
                }


                Window_Result resultWindow = WindowManager.Instance.GetWindow<Window_Result>(WindowName.Window_Result);

                if (resultWindow != null && resultWindow.gameObject.activeInHierarchy)
                {
                    return;
                }

                Window_Pause pauseWindow = WindowManager.Instance.GetWindow<Window_Pause>(WindowName.Window_Pause);

                if (pauseWindow != null && pauseWindow.gameObject.activeInHierarchy)
                {
                    return;
                }

                Window_AlreadyBuyTip alrBuy = WindowManager.Instance.GetWindow<Window_AlreadyBuyTip>(WindowName.Window_AlreadyBuyTip);

                if (alrBuy != null && alrBuy.gameObject.activeInHierarchy)
                {
                    return;
                }

                if (AdManager.Instance != null)
                {
                    if ((GameDataManager.m_Platform == GamePlatform.Oppo || GameDataManager.m_Platform == GamePlatform.Vivo) && GameDataManager.IsInGame)
                    {
                        WindowManager.Instance.OpenWindow<Window_Pause>(WindowName.Window_Pause);
                    }
                    else if (AdManager.Instance.CanShowPause())
                    {
                        WindowManager.Instance.OpenWindow<Window_Pause>(WindowName.Window_Pause);
                    }
                }
            }
        }

        private void Update()
        {
            // Unity reports the Android back button as Escape, so this also handles that button.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                NorvarioSDK.Instance.OnExit();
            }
        }


        #region 友游大礼包功能

        /// <summary>
        /// Chooses the page by platform: some platforms open a fixed page, one opens
        /// AppConst.LikeTapUrl, and all others fall back to AppConst.LikeUrl.
        /// </summary>
        public void BtnLike()
        {
            if (GameDataManager.m_Platform == GamePlatform.P3839)
            {
                Application.OpenURL("https://www.3839.com/a/100001.htm");
            }
            else if (GameDataManager.m_Platform == GamePlatform.Taptap)
            {
                Application.OpenURL(AppConst.LikeTapUrl); 
            }
            else if (GameDataManager.m_Platform == GamePlatform.MaoZhua)
            {
                Application.OpenURL("http://www.studio.example");
            }
            else if (GameDataManager.m_Platform == GamePlatform.P360GameHall)
            {
                Application.OpenURL("http://www.studio.example");
            }
            else
            {
                Application.OpenURL(AppConst.LikeUrl);
            }
        }

        /// <summary>
        /// Platforms with their own page open it externally; every other platform gets the in-game
        /// Window_MoreGame.
        /// </summary>
        public void BtnMoreGame()
        {
            if (GameDataManager.m_Platform == GamePlatform.P3839)
            {
                Application.OpenURL("https://www.3839.com/cp/10000001.html");
            }
            else if (GameDataManager.m_Platform == GamePlatform.MaoZhua)
            {
                Application.OpenURL("http://www.studio.example");
            }
            else if (GameDataManager.m_Platform == GamePlatform.P360GameHall)
            {
                Application.OpenURL("http://www.studio.example");
            }
            else
            {
                WindowManager.Instance.OpenWindow<Window_MoreGame>(WindowName.Window_MoreGame);
            }
        }

        public void BtnTapTap()
        {
            Application.OpenURL("https://www.taptap.com/developer/10001");
        }


        public void BtnWeiBo()
        {
            Application.OpenURL("https://weibo.com/1000000001/");
        }
        #endregion
    }
}
