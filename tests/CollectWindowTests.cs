using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace BRAVOLIO.Tests
{
    public class CollectWindowTests : GameTest
    {
        /// <summary>
        /// Looked up on each use rather than stored, so after the window is reopened it reaches
        /// whatever instance Window returns.
        /// </summary>
        private Window_Collect Collect { get { return Window<Window_Collect>(WindowName.Window_Collect); } }

        /// <summary>The button of collectible i in the window: child 0 unlocked picture, 1 lock, 2 "new" badge.</summary>
        private Transform Item(int i) { return Collect.CollectItems[i / 12].GetChild(i % 12); }

        /// <summary>
        /// Invokes the button's click listeners directly; TapPart(5, 1) clicks the lock of
        /// collectible 5, which is child 5 of page 0 (5 / 12 = 0, 5 % 12 = 5).
        /// </summary>
        private void TapPart(int i, int part) { Item(i).GetChild(part).GetComponent<Button>().onClick.Invoke(); }

        /// <summary>Level 2 failed at once: its radio tapped before the ball is kicked away, fail ending 0.</summary>
        private void FailLevelTwo()
        {
            // Level 2 is index 1 here; SendMessage calls the level's Btn_Radio method by name.
            StartLevel(1).SendMessage("Btn_Radio");
            StepUntil(() => IsOpen(WindowName.Window_Result));
        }

        [Fact]
        public void FailEndingIsCountedAndMarkedNewUntilOpened()
        {
            FailLevelTwo();
            Tap("Window_Result", "Btn_Other");
            Tap("Window_Start", "Btn_Collect");
            // Exactly one ending is unlocked, the failure just earned, and the total equals the
            // number of pictures in m_Collect.
            Assert.Equal("1", Collect.UnLockCollectCount.text);
            Assert.Equal(Collect.m_Collect.Length.ToString(), Collect.AllCollectCount.text);
            // Collectible 0 shows no lock and carries the new badge, while collectible 1 stays
            // locked.
            Assert.False(Item(0).GetChild(1).gameObject.activeSelf);
            Assert.True(Item(0).GetChild(2).gameObject.activeSelf);
            Assert.True(Item(1).GetChild(1).gameObject.activeSelf);
            TapPart(0, 0);
            Assert.True(Collect.UnLockPop.activeSelf && Collect.m_Collect[0].activeSelf && !Collect.m_Collect[1].activeSelf);
            Assert.Equal("Smashed radio", Collect.UnLockText.text);
            Assert.False(Item(0).GetChild(2).gameObject.activeSelf);
            // A restart shows that the cleared badge was saved, not only hidden in the open
            // window.
            StartGame();
            Tap("Window_Start", "Btn_Collect");
            Assert.False(Item(0).GetChild(2).gameObject.activeSelf);
        }

        [Fact]
        public void PagesOfTwelveTurnWithTheArrows()
        {
            Tap("Window_Start", "Btn_Collect");
            // Index 12 is the first item of the second page: 12 / 12 = 1, 12 % 12 = 0.
            Assert.Same(Collect.CollectItems[1], Item(12).parent);
            Assert.False(Collect.BtnLeft.gameObject.activeSelf);
            Tap("Window_Collect", "Btn_SliderRight");
            // 1.1 seconds lets the slide finish; one page is 640 units wide, so page two sits at x
            // = -640.
            Step(1.1f);
            Assert.Equal(new Vector2(-640, 0), Collect.HSlider.anchoredPosition);
            Assert.Same(Collect.PageSprites[1], Collect.PageNumber.sprite);
            Assert.True(Collect.BtnLeft.gameObject.activeSelf);
        }

        [Fact]
        public void LockedOnesHintIsRevealedByAnAdAndRemembered()
        {
            Tap("Window_Start", "Btn_Collect");
            TapPart(5, 1);
            Assert.True(Collect.LockPop.activeSelf && Collect.LockTipBtn.gameObject.activeSelf);
            Assert.False(Collect.UnlockConditions.gameObject.activeSelf);
            Tap("Window_Collect", "LookTips");
            // One step lets the ad callback arrive, after which the condition text replaces the
            // hint button.
            Step();
            Assert.True(Collect.UnlockConditions.gameObject.activeSelf && !Collect.LockTipBtn.gameObject.activeSelf);
            // The revealed hint survives a restart, so it must be saved rather than kept by the
            // window.
            StartGame();
            Tap("Window_Start", "Btn_Collect");
            TapPart(5, 1);
            Assert.True(Collect.UnlockConditions.gameObject.activeSelf && !Collect.LockTipBtn.gameObject.activeSelf);
            Assert.Equal(LanguageManager.Instance.GetText("205"), Collect.UnlockConditions.text);
        }

        [Fact]
        public void WithAllHintsBoughtALockedOnesHintNeedsNoAd()
        {
            IAPManager.Instance.AnswerPaid = true;
            Tap("Window_Start", "Btn_ReturnBuy");
            Step();
            Tap("Window_Start", "Btn_Collect");
            TapPart(5, 1);
            Tap("Window_Collect", "LookTips");
            Assert.True(Collect.UnlockConditions.gameObject.activeSelf);
            // No rewarded ad was logged, so the hint was shown because of the purchase alone.
            Assert.DoesNotContain("Rewarded ad shown", Log);
        }

        [Fact]
        public void FailedLevelsCollectButtonShowsTheEndingJustEarned()
        {
            FailLevelTwo();
            Tap("Window_Result", "Btn_Collect");
            Assert.True(IsOpen(WindowName.Window_Collect));
            Assert.True(Collect.UnLockPop.activeSelf && Collect.m_Collect[0].activeSelf);
            Assert.Equal("Smashed radio", Collect.UnLockText.text);
        }

        [Fact]
        public void FailShownByItsPictureNameCollectButtonShowsThatEnding()
        {
            StartLevel(1);
            // Fail is given the picture name itself; the popup then shows picture 5, the one that
            // name points to.
            Window_Result.Fail("Collect_5");
            Tap("Window_Result", "Btn_Collect");
            Assert.True(Collect.UnLockPop.activeSelf && Collect.m_Collect[5].activeSelf);
            Assert.Equal(LanguageManager.Instance.GetText("3005"), Collect.UnLockText.text);
        }
    }
}
