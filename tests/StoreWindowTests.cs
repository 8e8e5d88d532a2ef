/*
 * Tests the store window, which is reached from a level's hint window. The ad reward is checked up
 * to its ceiling of 20 gold, and the like and evaluate options are checked to appear only from
 * saved progress 4, both leading to the rating page.
 */
using UnityEngine;
using Xunit;

namespace BRAVOLIO.Tests
{
    public class StoreWindowTests : GameTest
    {
        /// <summary>
        /// Looked up on each access, so it follows the window instance currently open.
        /// </summary>
        private Window_Store Store { get { return Window<Window_Store>(WindowName.Window_Store); } }

        /// <summary>The store as a player reaches it: a level's hint window, then its store button.</summary>
        private void OpenStore()
        {
            // Starting level 1 gives the bag window whose hint button leads on to the store.
            StartLevel(0);
            Tap("Window_Bag", "Btn_Tip");
            Tap("Window_AlreadyBuyTip", "Btn_GoStore");
        }

        [Fact]
        public void EachAdGivesOneGoldUntilTwentyThenTheCeilingShows()
        {
            OpenStore();
            // Going to the store closes the hint window.
            Assert.False(IsOpen(WindowName.Window_AlreadyBuyTip));
            Store.WaitPop.SetActive(false); // hidden in the prefab
            Assert.Equal("0", Store.m_Gold.text);
            // Twenty ads give one gold each, filling the gold up to the limit.
            for (int i = 0; i < 20; i++)
            {
                Tap("Window_Store", "Btn_WatchAd");
                Step();
            }
            Assert.Equal("20", Store.m_Gold.text);
            Assert.False(Store.WaitPop.activeSelf);
            // The 21st ad grants nothing and shows the wait pop with the limit message.
            Tap("Window_Store", "Btn_WatchAd");
            Step();
            Assert.Equal(20, GameDataManager.Gold);
            Assert.True(Store.WaitPop.activeSelf);
            Assert.Equal("You have reached the gold limit. Come back later.", Store.m_AdCeiling.text);
        }

        [Fact]
        public void LikeAndEvaluateShowFromProgressFourAndOpenTheRatingPage()
        {
            OpenStore();
            // With the starting progress both entries are hidden, so progress 4 is what makes them
            // show.
            Assert.False(Store.m_GoogleLikeGo.activeSelf || Store.m_TapLikeGo.activeSelf);
            Tap("Window_Store", "Btn_CloseWindow");
            GameDataManager.Mission = 4;
            Tap("Window_Bag", "Btn_Tip");
            Tap("Window_AlreadyBuyTip", "Btn_GoStore");
            Assert.True(Store.m_GoogleLikeGo.activeSelf && Store.m_TapLikeGo.activeSelf);
            Tap("Window_Store", "Btn_Like");
            Assert.Contains("OpenURL " + AppConst.LikeUrl, Log);
            // The log is cleared so that the next check proves the link comes from the dialog's
            // yes button, not from the earlier like tap.
            Log.Clear();
            Tap("Window_Store", "Btn_Evaluate");
            Assert.Equal("Do you like this game? Please rate us!", Window<Window_CW>(WindowName.Window_CW).m_CWContent.text);
            Tap("Window_CW", "Btn_CWYes");
            Assert.Contains("OpenURL " + AppConst.LikeUrl, Log);
        }
    }
}
