/*
 * Tests the game's start-up and each button of the start window. Each test drives the window
 * through taps and StartGame restarts, then reads its fields. Restart runs the game under a chosen
 * phone language; deleting the saved Setting file turns that start into a first run. Music,
 * language, sound, purchase restores and the hidden test buttons are checked both before and after
 * a restart, so the values they save are tested too.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace BRAVOLIO.Tests
{
    /// <summary>
    /// The start of the game and the jobs of the start window.
    /// </summary>
    public class StartTests : GameTest
    {
        /// <summary>
        /// Looks the window up on each access, so it still refers to the current instance after
        /// StartGame rebuilds it.
        /// </summary>
        private static Window_Start Start { get { return Window<Window_Start>(WindowName.Window_Start); } }

        private static bool MusicPlaying()
        {
            // Background music counts as playing when any AudioSource on the UI root is playing
            // the normal music clip.
            return UIRoot.Instance.GetComponents<AudioSource>().Any(s => s.isPlaying && s.clip.name == SoundName.Bgm_Normal.ToString());
        }

        private static string Text(TextID id)
        {
            // Text keys are the enum's numeric value written as a string.
            return LanguageManager.Instance.GetText(((int)id).ToString());
        }

        /// <summary>Starts the game again on a phone set to that language; a first run has no saved settings.</summary>
        private void Restart(string culture, bool firstRun)
        {
            // The previous culture is saved so that the finally block can restore it even if
            // StartGame throws; this keeps the culture change from leaking into other tests.
            CultureInfo before = CultureInfo.CurrentUICulture;
            CultureInfo.CurrentUICulture = new CultureInfo(culture);
            if (firstRun)
            {
                // Without saved settings the game has to take its language from the phone culture.
                File.Delete(Path.Combine(SaveFolder, "Setting"));
            }
            try
            {
                StartGame();
            }
            finally
            {
                CultureInfo.CurrentUICulture = before;
            }
        }

        [Fact]
        public void LogoPassesAndStartWindowOpensWithMusicAndLanguage()
        {
            Restart("ja-JP", true);
            Assert.Null(GameObject.Find("LogoTransition"));
            Assert.True(MusicPlaying());
            Assert.Equal("日本語", Start.m_LanguageText.text);
            // Settings are now saved, so the saved Japanese wins over a phone set to Chinese.
            Restart("zh-CN", false);
            Assert.Equal("日本語", Start.m_LanguageText.text);
        }

        [Fact]
        public void LevelListOpensAtTheSavedPageAndPagesThroughSixPages()
        {
            // With saved progress 12, the list should open on page 2. Pages are 640 wide, so page
            // 2 sits at -1280.
            GameDataManager.Mission = 12;
            Tap("Window_Start", "Btn_Start");
            Step();
            Assert.True(Start.m_MissionSelectGo.activeSelf);
            Assert.Equal(-1280, Start.HSlider.anchoredPosition.x);
            Assert.Same(Start.PageSprites[2], Start.PageNumber.sprite);
            for (int page = 3; page <= 5; page++)
            {
                // Each page gets two right taps, but the assertion expects only one page of
                // movement. A tap made while the list is sliding does not move it further.
                Tap("Window_Start", "Btn_SliderRight");
                Tap("Window_Start", "Btn_SliderRight");
                // 1.1 seconds lets the slide finish before the position is read.
                Step(1.1f);
                Assert.Equal(page * -640, Start.HSlider.anchoredPosition.x, 1);
            }
            // Page 5 is the sixth and last page, so the right button hides.
            Assert.False(Start.BtnRight.gameObject.activeSelf);
            // Five left taps bring the list back from page 5 to page 0, where the left button
            // hides.
            for (int page = 4; page >= 0; page--)
            {
                Tap("Window_Start", "Btn_SliderLeft");
                Step(1.1f);
            }
            Assert.Equal(0, Start.HSlider.anchoredPosition.x, 1);
            Assert.Same(Start.PageSprites[0], Start.PageNumber.sprite);
            Assert.False(Start.BtnLeft.gameObject.activeSelf);
            // Back and CloseSelect both close the list, and tapping start again reopens the list
            // instead of entering a level.
            Tap("Window_Start", "Btn_Back");
            Assert.False(Start.m_MissionSelectGo.activeSelf);
            Tap("Window_Start", "Btn_Start");
            Tap("Window_Start", "Btn_CloseSelect");
            Assert.False(Start.m_MissionSelectGo.activeSelf);
            Step(1.1f);
            Tap("Window_Start", "Btn_Start");
            Step();
            Assert.True(Start.m_MissionSelectGo.activeSelf);
            Assert.False(IsOpen(WindowName.Window_Bag));
        }

        [Fact]
        public void FirstTapMarksALevelTheSecondStartsItALockedOneSaysSo()
        {
            // Level 2 is locked, so its own button is disabled and a tap reaches its mask instead.
            Assert.False(Start.m_Mission[1].GetComponent<Button>().enabled);
            Start.m_MissionMask[1].GetComponent<Button>().onClick.Invoke();
            Step();
            // The locked-level notice is text key 194.
            Assert.Equal(LanguageManager.Instance.GetText("194"), Window<Window_CW>(WindowName.Window_CW).m_CWContent.text);
            Tap("Window_CW", "Btn_CWYes");
            Assert.False(IsOpen(WindowName.Window_CW));

            Button level1 = Start.m_Mission[0].GetComponent<Button>();
            // The first tap only marks the level, which shows as an enlarged icon, and the start
            // window stays open.
            level1.onClick.Invoke();
            Step(0.3f);
            Assert.True(Start.m_Mission[0].rectTransform.localScale.x > 1);
            Assert.True(IsOpen(WindowName.Window_Start));
            // A second tap on the marked level starts Mission1 and swaps the start window for the
            // bag window.
            level1.onClick.Invoke();
            Step();
            Assert.False(IsOpen(WindowName.Window_Start));
            Assert.True(IsOpen(WindowName.Window_Bag));
            Assert.Equal(MissionName.Mission1, MissionManager.Instance.m_MissionNow.m_MissionName);
        }

        [Fact]
        public void StarsShowTheSavedCollectiblesOfEachLevel()
        {
            // level 7 holds stars 8 to 12: two of its five collectibles are found, one of them twice
            GameDataManager.AddCollect("M7Collect1", 7);
            // Adding the same collectible a second time must not add another star, so only two
            // stars should show.
            GameDataManager.AddCollect("M7Collect3", 7);
            GameDataManager.AddCollect("M7Collect1", 7);
            StartGame();
            foreach (Image star in Start.m_MissionStar)
            {
                star.gameObject.SetActive(false); // as the prefab hides them
            }
            // Reopening the window after hiding the stars means that only the stars it turns on
            // can be active.
            WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
            Assert.Equal(new[] { 8, 9 }, Enumerable.Range(0, Start.m_MissionStar.Length).Where(i => Start.m_MissionStar[i].gameObject.activeSelf));
        }

        [Fact]
        public void SoundTurnsOffAndOnAndIsKeptAfterARestart()
        {
            Tap("Window_Start", "Btn_SoundClick");
            Assert.False(MusicPlaying());
            // A restart must keep the sound off, with both the music and the icon in their off
            // state.
            StartGame();
            Assert.False(MusicPlaying());
            Assert.Same(Start.m_SoundSprites[1], Start.m_Sound.sprite);
            Log.Clear();
            Tap("Window_Start", "Btn_Start");
            // With sound off, tapping start must log no line beginning "Sound ".
            Assert.DoesNotContain(Log, l => l.StartsWith("Sound "));
            Tap("Window_Start", "Btn_SoundClick");
            Assert.True(MusicPlaying());
            Assert.Same(Start.m_SoundSprites[0], Start.m_Sound.sprite);
        }

        [Fact]
        public void LanguageCyclesAndIsKeptAfterARestart()
        {
            // A first run on a Chinese phone starts in Chinese.
            Restart("zh-CN", true);
            Assert.Equal("中文", Start.m_LanguageText.text);
            // The language button cycles through three languages, Chinese, English, Japanese and
            // back to Chinese. English also swaps which title image is enabled.
            Tap("Window_Start", "Btn_LanguageClick");
            Assert.Equal("English", Start.m_LanguageText.text);
            Assert.True(Start.Title[1].enabled && !Start.Title[0].enabled);
            Tap("Window_Start", "Btn_LanguageClick");
            Assert.Equal("日本語", Start.m_LanguageText.text);
            // The text table follows the chosen language, not only the label.
            Assert.Equal("はい", Text(TextID.Yes));
            Tap("Window_Start", "Btn_LanguageClick");
            Assert.Equal("中文", Start.m_LanguageText.text);
            // This fourth tap leaves English selected, and a restart on a Chinese phone keeps it
            // because the choice is saved.
            Tap("Window_Start", "Btn_LanguageClick");
            Restart("zh-CN", false);
            Assert.Equal("English", Start.m_LanguageText.text);
        }

        [Fact]
        public void LinksOpenThePlatformsPagesOrTheMoreGamesWindow()
        {
            Tap("Window_Start", "Btn_Like");
            Tap("Window_Start", "Btn_Taptap");
            Tap("Window_Start", "Btn_Weibo");
            Tap("Window_Start", "Btn_MoreGame");
            Step();
            Tap("Window_MoreGame", "Btn_OtherGame", 4);
            // Exactly these four links are expected, in tap order; the more-games button itself
            // logs no link on this platform.
            Assert.Equal(new[] { "OpenURL " + AppConst.LikeTapUrl, "OpenURL https://www.taptap.com/developer/10001", "OpenURL https://weibo.com/1000000001/", "OpenURL https://www.taptap.com/app/TAPTAP_APP_ID_4" },
                Log.Where(l => l.StartsWith("OpenURL")));
            Tap("Window_MoreGame", "Btn_CloseWindow");
            // On this platform the more-games button opens a link instead of the window. The
            // finally block restores the platform so that later tests are not affected.
            GameDataManager.m_Platform = GamePlatform.P3839;
            try
            {
                Tap("Window_Start", "Btn_MoreGame");
            }
            finally
            {
                GameDataManager.m_Platform = GamePlatform.Taptap;
            }
            Assert.False(IsOpen(WindowName.Window_MoreGame));
            Assert.Equal("OpenURL https://www.3839.com/cp/10000001.html", Log.Last());
        }

        [Fact]
        public void RestoreAnswersUnpaidSoItFailsAndGrantsNothing()
        {
            // The purchase manager answers unpaid unless told otherwise, so the restore fails and
            // grants nothing.
            Tap("Window_Start", "Btn_ReturnBuy");
            Step();
            Assert.True(IsOpen(WindowName.Window_CW));
            Assert.Equal(Text(TextID.RestoreFailed), Window<Window_CW>(WindowName.Window_CW).m_CWContent.text);
            Assert.False(GameDataManager.GetSetttingData("BuyAllTips", false));
            Tap("Window_CW", "Btn_CWYes");
            // After the answer is switched to paid, the same restore succeeds and sets the hint
            // purchase flag.
            IAPManager.Instance.AnswerPaid = true;
            Tap("Window_Start", "Btn_ReturnBuy");
            Step();
            Assert.Equal(Text(TextID.RestoreSuccess), Window<Window_CW>(WindowName.Window_CW).m_CWContent.text);
            Assert.True(GameDataManager.GetSetttingData("BuyAllTips", false));
        }

        [Fact]
        public void HiddenButtonsAfterHundredTapsUnlockEveryLevelGrantAllHintsAndWipeTheSave()
        {
            GameObject[] hidden = { Start.BtnAddAll, Start.BtnUnLock, Start.BtnCleanInfo };
            foreach (GameObject go in hidden)
            {
                go.SetActive(false); // as the prefab hides them
            }
            // One hundred taps on the test button are not enough; the hidden buttons appear only
            // on the 101st.
            for (int i = 0; i < 100; i++)
            {
                Tap("Window_Start", "Btn_Test");
            }
            Assert.DoesNotContain(hidden, go => go.activeSelf);
            Tap("Window_Start", "Btn_Test");
            Assert.All(hidden, go => Assert.True(go.activeSelf));

            Tap("Window_Start", "Btn_UnLockMission");
            // Index 29 is level 30; unlocking every level enables its button and hides its mask.
            Assert.True(Start.m_Mission[29].GetComponent<Button>().enabled);
            Assert.False(Start.m_MissionMask[29].gameObject.activeSelf);
            Tap("Window_Start", "Btn_Add");
            Assert.True(GameDataManager.GetSetttingData("BuyAllTips", false));

            // The wipe button is checked after a restart: the last level is locked again and the
            // hint purchase flag is cleared.
            Tap("Window_Start", "Btn_LockMission");
            StartGame();
            Assert.False(Start.m_Mission[29].GetComponent<Button>().enabled);
            Assert.False(GameDataManager.GetSetttingData("BuyAllTips", false));
        }

        [Fact]
        public void EscapeEndsTheGame()
        {
            bool quit = false;
            Action onQuit = () => quit = true;
            // The handler is removed in the finally block so that it cannot fire during other
            // tests.
            Application.quitting += onQuit;
            try
            {
                // One frame with Escape held must end the game, which raises Application.quitting.
                Engine.Step(Frame, KeyCode.Escape);
            }
            finally
            {
                Application.quitting -= onQuit;
            }
            Assert.True(quit);
        }
    }
}
