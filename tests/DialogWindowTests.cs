/*
 * Checks the game's dialog windows: the message shown when a reward ad is not ready, the rating
 * prompt and its two answers, and what happens when the app goes to the background and comes back.
 * Each test drives the game with GameTest's taps and frame steps. It reads the windows through the
 * two properties, which look the window up again on every access, so after a StartGame reset they
 * find the window of the new run. Going to the background is done by sending OnApplicationPause to
 * the GameManager object.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace BRAVOLIO.Tests
{
    public class DialogWindowTests : GameTest
    {
        /// <summary>
        /// Comes from GameTest.Window, which gives null while no WindowManager instance exists.
        /// </summary>
        private Window_CW Dialog { get { return Window<Window_CW>(WindowName.Window_CW); } }

        private Window_Appraise Rating { get { return Window<Window_Appraise>(WindowName.Window_Appraise); } }

        /// <summary>The phone sends the game to the background and back, as the host's pause / resume.</summary>
        private void Background(bool away)
        {
            // GameObject.Find only sees active objects, so this needs the GameManager object that
            // StartGame created to be active. true means leaving and false means coming back.
            GameObject.Find("GameManager").SendMessage("OnApplicationPause", away);
        }

        [Fact]
        public void AdNotReadyShowsTheVideoMessageAndRevealsNothing()
        {
            // With the reward ad flagged as not ready, the tip request has to fail before any
            // reward is given.
            AdManager.Instance.RewardAdReady = false;
            Tap("Window_Start", "Btn_Collect");
            // Calls the button's onClick listeners directly (child 5, then its child 1, of the
            // first collect item), so no pointer event or raycast is involved.
            Window<Window_Collect>(WindowName.Window_Collect).CollectItems[0].GetChild(5).GetChild(1).GetComponent<Button>().onClick.Invoke();
            Tap("Window_Collect", "LookTips");
            // One frame passes before the dialog text is read.
            Step();
            Assert.Equal("The video is not ready. Please try again later.", Dialog.m_CWContent.text);
            // GetSetttingData gives its default of false when nothing was saved, so this passes
            // only if the tip flag was never written.
            Assert.False(GameDataManager.GetSetttingData("LookTipCollect5", false));
        }

        [Fact]
        public void RatingYesOpensTheLikePageAndIsNotAskedAgain()
        {
            // Index 9 is level 10. The rating window is expected to be up as soon as the level
            // starts.
            StartLevel(9);
            Assert.True(IsOpen(WindowName.Window_Appraise));
            Assert.Equal("Do you like this game? Please rate us!", Rating.m_CWContent.text);
            Tap("Window_Appraise", "Btn_CWYes");
            // Log collects every logged message, so this checks for a logged open request carrying
            // AppConst.LikeTapUrl.
            Assert.Contains("OpenURL " + AppConst.LikeTapUrl, Log);
            Assert.False(IsOpen(WindowName.Window_Appraise));
            // A restart of the level shows the ad notice in Window_CW, and the rating window stays
            // closed, so the Yes answer stops it being asked again.
            Tap("Window_Bag", "Btn_Restart");
            Assert.False(IsOpen(WindowName.Window_Appraise));
            Assert.Equal("An ad will play now.", Dialog.m_CWContent.text);
        }

        [Fact]
        public void RatingNoShowsKeepGoingAndIsSaved()
        {
            StartLevel(9);
            Tap("Window_Appraise", "Btn_CWCancel");
            // Cancel does not close the window. It swaps the yes/no buttons for a single OK button
            // and the follow-up text.
            Assert.Equal("We will keep working hard!", Rating.m_CWContent.text);
            Assert.True(Rating.m_CWOkGo.activeSelf && !Rating.m_CWYNGo.activeSelf);
            Tap("Window_Appraise", "Btn_CWYes");
            Assert.False(IsOpen(WindowName.Window_Appraise));
            // StartGame resets the engine but keeps the save folder, so IsAppraise being true
            // shows the answer was saved, not just held in memory.
            StartGame();
            Assert.True(GameDataManager.IsAppraise);
        }

        [Fact]
        public void LeavingDuringALevelStopsTimeAndOnReturnThePauseWindowOpens()
        {
            StartLevel(0);
            // Level 1 opens with the ad notice. Yes dismisses it so the level runs before the app
            // leaves.
            Tap("Window_CW", "Btn_CWYes");
            Background(true);
            // A timeScale of 0 freezes all scaled time while the app is away.
            Assert.Equal(0, Time.timeScale);
            Background(false);
            Assert.True(IsOpen(WindowName.Window_Pause));
            Assert.Equal("Paused", Window<Window_Pause>(WindowName.Window_Pause).title.text);
            // Closing the pause window is what sets timeScale back to 1. Coming back alone leaves
            // it at 0.
            Tap("Window_Pause", "Btn_CloseWindow");
            Assert.False(IsOpen(WindowName.Window_Pause));
            Assert.Equal(1, Time.timeScale);
        }

        [Fact]
        public void LeavingOnTheStartOrResultWindowOpensNothing()
        {
            // The game is on its start window here, because the GameTest constructor has just run
            // StartGame.
            Background(true);
            Background(false);
            Assert.False(IsOpen(WindowName.Window_Pause));
            Assert.Equal(1, Time.timeScale);
            // Btn_Radio goes straight to the returned mission object and wins level 1. StepUntil
            // then waits up to its default of 30 s for the result window.
            StartLevel(0).SendMessage("Btn_Radio");
            StepUntil(() => IsOpen(WindowName.Window_Result));
            Background(true);
            Background(false);
            Assert.False(IsOpen(WindowName.Window_Pause));
            Assert.Equal(1, Time.timeScale);
        }
    }
}
