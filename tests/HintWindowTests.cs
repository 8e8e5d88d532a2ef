/*
 * Checks the hint window inside a level: a first ad unlocks the level's text hint, a second ad
 * shows picture hints paged with Next and Previous, a level whose steps are done gets a no-hint
 * panel, and buying all hints either fails unpaid or skips the ads. Unlock keys are "level
 * number_hint number", so index 0 uses "1_1" and index 5 uses "6_1" and "6_2". Tests read unlocks
 * from TipManager and from the GameTips file or setting data in the test's save folder. Hints
 * looks the window up again on each access. Panel reads a named child's own active flag.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace BRAVOLIO.Tests
{
    public class HintWindowTests : GameTest
    {
        private Window_AlreadyBuyTip Hints { get { return Window<Window_AlreadyBuyTip>(WindowName.Window_AlreadyBuyTip); } }

        /// <summary>
        /// transform.Find takes a child name or path under the window. A missing child gives null,
        /// and the test then fails on .gameObject.
        /// </summary>
        private bool Panel(string name) { return Hints.transform.Find(name).gameObject.activeSelf; }

        /// <summary>Opens the hint window in a level and watches the two ads: text hint, then picture hints.</summary>
        private void UnlockPictureHints(int level)
        {
            StartLevel(level);
            Tap("Window_Bag", "Btn_Tip");
            // Each ad reward only arrives after a frame, so a Step follows each tap before the
            // next one.
            Tap("Window_AlreadyBuyTip", "OnClickYesButton");
            Step();
            Tap("Window_AlreadyBuyTip", "SecondWatchAd");
            Step();
        }

        [Fact]
        public void AdUnlocksTheLevelsTextHint()
        {
            StartLevel(0);
            Tap("Window_Bag", "Btn_Tip");
            Assert.True(Panel("FirstBuyPanel"));
            // Opening the hint window pauses the game.
            Assert.Equal(0, Time.timeScale);
            Tap("Window_AlreadyBuyTip", "OnClickYesButton");
            // The unlock does not happen on the tap itself. It comes one frame later, when the ad
            // reward arrives.
            Assert.False(TipManager.Instance.IsUnLock("1_1"));
            Step();
            Assert.True(TipManager.Instance.IsUnLock("1_1"));
            // The unlock is also written to the GameTips file in the save folder, not just kept in
            // TipManager.
            Assert.Contains("1_1", File.ReadAllText(Path.Combine(SaveFolder, "GameTips")));
            Assert.True(Panel("TipsPanel") && Hints.FirstLook.activeSelf && !Hints.SecondLook.activeSelf);
            Assert.StartsWith("Level 1 Square dance", Hints.FirstLookText.text);
        }

        [Fact]
        public void SecondAdShowsPictureHintsPagedWithNextAndPrevious()
        {
            UnlockPictureHints(5);
            Assert.True(Hints.SecondLook.activeSelf && !Hints.FirstLook.activeSelf);
            // Level index 5 is level 6. Its picture-hint state is saved as the string "1" under
            // SaveTipData6.
            Assert.Equal("1", GameDataManager.GetSetttingData("SaveTipData6", ""));
            Assert.StartsWith("The apple core", Hints.m_titleText.text);
            // The first picture has no previous page, so the Previous button is hidden.
            Assert.False(Hints.m_BtnPreImage.gameObject.activeSelf);
            Tap("Window_AlreadyBuyTip", "OnBtnNextTouch");
            // Two Next taps reach the third picture. PageSprites is zero-based, so index 2 is the
            // third page-number sprite, and at this point the Next button is hidden.
            Tap("Window_AlreadyBuyTip", "OnBtnNextTouch");
            Assert.StartsWith("The toilet paper", Hints.m_titleText.text);
            Assert.Same(Hints.PageSprites[2], Hints.SecondPageNumber.sprite);
            Assert.False(Hints.m_BtnNextImage.gameObject.activeSelf);
            Tap("Window_AlreadyBuyTip", "OnBtnPreTouch");
            // Two Previous taps go back to the first picture, where Previous is hidden again.
            Tap("Window_AlreadyBuyTip", "OnBtnPreTouch");
            Assert.StartsWith("The apple core", Hints.m_titleText.text);
            Assert.False(Hints.m_BtnPreImage.gameObject.activeSelf);
        }

        [Fact]
        public void ReopenedPicturesOfADoneStepOfferNoPreviousPage()
        {
            UnlockPictureHints(0);
            // Setting the level's operation flag marks its step as done. When the window is
            // reopened, the pictures show with no Previous button.
            GameDataManager.SetOperation("M1Radio");
            Tap("Window_AlreadyBuyTip", "Btn_FirstPanelClose");
            Tap("Window_Bag", "Btn_Tip");
            Assert.True(Hints.SecondLook.activeSelf);
            Assert.False(Hints.m_BtnPreImage.gameObject.activeSelf);
        }
            [Fact]
        public void LevelWhoseStepsAreDoneShowsTheNoHintPanel()
        {
            StartLevel(0);
            // With M1Radio already set, level 1 has nothing left to hint, so only NoBuyPanel shows
            // and neither ad panel does.
            GameDataManager.SetOperation("M1Radio");
            Tap("Window_Bag", "Btn_Tip");
            Assert.True(Panel("NoBuyPanel"));
            Assert.False(Panel("FirstBuyPanel") || Panel("TipsPanel"));
        }

        [Fact]
        public void NextPastTheLastPictureUnlocksTheLevelsNextHint()
        {
            StartLevel(5);
            // Unlocks the first hint directly, so only the second ad is watched.
            TipManager.AddUnLockTip("6_1");
            Tap("Window_Bag", "Btn_Tip");
            Tap("Window_AlreadyBuyTip", "SecondWatchAd");
            Step();
            // m_videoImage is up on the last picture. Tapping Next from there unlocks the level's
            // next hint, 6_2, and moves to its picture instead of paging.
            Assert.True(Hints.m_videoImage.gameObject.activeSelf);
            Tap("Window_AlreadyBuyTip", "OnBtnNextTouch");
            Assert.True(TipManager.Instance.IsUnLock("6_2"));
            Assert.StartsWith("The battery", Hints.m_titleText.text);
        }

        [Fact]
        public void BuyingAllHintsFromTheBagAnswersUnpaidAndGrantsNothing()
        {
            StartLevel(0);
            Tap("Window_Bag", "Btn_Shop");
            // The confirm text includes the price. The window is looked up here directly rather
            // than through a property.
            Assert.Equal("Unlock all hints for ¥12.00?", Window<Window_CW>(WindowName.Window_CW).m_CWContent.text);
            Tap("Window_CW", "Btn_CWYes");
            Step();
            // IAPManager answers unpaid by default, so the flag keeps its default of false after
            // the frame.
            Assert.False(GameDataManager.GetSetttingData("BuyAllTips", false));
        }

        [Fact]
        public void PaidPurchaseSavesAllHintsClosesTheHintWindowAndNeedsNoAd()
        {
            StartLevel(0);
            // Set before the purchase, so the purchase answer comes back as paid.
            IAPManager.Instance.AnswerPaid = true;
            Tap("Window_Bag", "Btn_Tip");
            Tap("Window_AlreadyBuyTip", "Btn_Shop");
            Tap("Window_CW", "Btn_CWYes");
            Step();
            // The purchase is saved as the string "1" under BuyAllTips, and both the hint window
            // and the confirm dialog close.
            Assert.Equal("1", GameDataManager.GetSetttingData("BuyAllTips", ""));
            Assert.False(IsOpen(WindowName.Window_AlreadyBuyTip) || IsOpen(WindowName.Window_CW));
            Tap("Window_Bag", "Btn_Tip");
            Tap("Window_AlreadyBuyTip", "OnClickYesButton");
            Tap("Window_AlreadyBuyTip", "SecondWatchAd");
            Assert.True(TipManager.Instance.IsUnLock("1_1") && Hints.SecondLook.activeSelf);
            // After a paid purchase, both hint buttons unlock at once without a frame step.
            // DoesNotContain compares whole log entries, so no logged message may equal "Rewarded
            // ad shown".
            Assert.DoesNotContain("Rewarded ad shown", Log);
        }
    }
}
