/*
 * Tests the skip button that a lock with a ComponentSkip adds to the bag window. EarnGold buys
 * gold through store ads, and ShowSkipLock places a skippable tap-code lock in the current level.
 * Between them they check the shown cost, the confirm dialog, the charge, a free skip after a
 * restart, and the path to the store when gold is short.
 */
using UnityEngine;
using Xunit;

namespace BRAVOLIO.Tests
{
    public class SkipTests : GameTest
    {
        /// <summary>Gold as a player earns it: one store ad a coin, the store reached from the level's hint window.</summary>
        private void EarnGold(int gold)
        {
            // Reaches the store the way a player does, through the level's hint window and its
            // store button.
            Tap("Window_Bag", "Btn_Tip");
            Tap("Window_AlreadyBuyTip", "Btn_GoStore");
            for (int i = 0; i < gold; i++)
            {
                Tap("Window_Store", "Btn_WatchAd");
                Step();
            }
            Tap("Window_Store", "Btn_CloseWindow");
        }

        /// <summary>A level's tap-code lock carrying ComponentSkip, as its prefab would, shown in the level.</summary>
        private LockBase ShowSkipLock()
        {
            // Loads the tap-code lock from the prefab bundle and places it under the current
            // level.
            GameObject go = Object.Instantiate(AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.gcwprefabs, "LockClickBase"), MissionManager.Instance.m_MissionNow.transform);
            // The object is deactivated before AddComponent, so ComponentSkip's Awake is deferred
            // until activation, by which time m_SkipID has been set.
            go.SetActive(false);
            LockBase lockBase = go.GetComponent<LockBase>();
            lockBase.m_OperationName = "SafeOpen";
            go.AddComponent<ComponentSkip>().m_SkipID = "SkipSafe";
            go.SetActive(true);
            Step();
            return lockBase;
        }

        [Fact]
        public void PayingTheShownCostOpensTheLockAndAPaidSkipOpensAtOnce()
        {
            StartLevel(0);
            EarnGold(10);
            ShowSkipLock();
            Assert.True(Bag.m_SkipGo.activeSelf);
            // The shown cost matches the 10 gold earned, so a confirmed skip should spend all of
            // it.
            Assert.Equal("X10", Bag.m_SkipText.text);
            Tap("Window_Bag", "Btn_Skip");
            Assert.Equal("Skip this level for 10 gold?", Window<Window_CW>(WindowName.Window_CW).m_CWContent.text);
            Tap("Window_CW", "Btn_CWYes");
            // The charge and the opening happen as soon as the player confirms; only the skip
            // button's hiding waits for the next Step.
            Assert.Equal(0, GameDataManager.Gold);
            Assert.True(GameDataManager.GetOperation("SafeOpen"));
            Step();
            Assert.False(Bag.m_SkipGo.activeSelf);

            // Restarting resets the level's operation flag, so the lock shows as shut again. The
            // skip is already paid, though, so no cost text is shown.
            Tap("Window_Bag", "Btn_Restart");
            ShowSkipLock();
            Assert.False(Bag.m_SkipText.enabled || GameDataManager.GetOperation("SafeOpen"));
            Tap("Window_Bag", "Btn_Skip");
            // A paid skip opens the lock directly, with no confirm dialog and no charge.
            Assert.True(GameDataManager.GetOperation("SafeOpen"));
        }

        [Fact]
        public void TooLittleGoldOffersTheStoreAndKeepsTheLockShutAndItsTitleDoesNotStay()
        {
            StartLevel(0);
            // 5 gold is below the cost of 10, so confirming the skip has to fail.
            EarnGold(5);
            ShowSkipLock();
            Tap("Window_Bag", "Btn_Skip");
            Tap("Window_CW", "Btn_CWYes");
            Assert.False(GameDataManager.GetOperation("SafeOpen"));
            Assert.Equal(5, GameDataManager.Gold);
            Assert.True(IsOpen(WindowName.Window_CW));
            Assert.Equal("Not enough gold", Window<Window_CW>(WindowName.Window_CW).m_CWContent.text);
            // Confirming the "not enough gold" dialog opens the store.
            Tap("Window_CW", "Btn_CWYes");
            Assert.True(IsOpen(WindowName.Window_Store));

            Tap("Window_Store", "Btn_CloseWindow");
            Tap("Window_Bag", "Btn_Shop");
            // After the shop button the dialog's title must be empty, which means no title carries
            // over from the gold dialogs.
            Assert.Equal("", Window<Window_CW>(WindowName.Window_CW).m_CWTitleText.text);
        }
    }
}
