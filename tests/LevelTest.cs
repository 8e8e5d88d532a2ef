using System.Linq;
using UnityEngine;
using Xunit;

namespace BRAVOLIO.Tests
{
    /// <summary>
    /// A level played as the player plays it: started from its level button, items put in the bag and used on the
    /// level's objects once the screen takes taps, up to the result window's win or failure.
    /// </summary>
    public abstract class LevelTest : GameTest
    {
        /// <summary>
        /// Starts the level of that index (0 is level 1) from its button. The levels before it are saved as won and the
        /// game is started anew on that save, as a player who got that far finds it.
        /// </summary>
        protected T Level<T>(int index) where T : MissionBase
        {
            // Level 1 needs no saved progress; later levels save it and rebuild the start screen
            // so their button is unlocked.
            if (index > 0)
            {
                GameDataManager.Mission = index;
                StartGame();
            }
            MissionBase mission = StartLevel(index);
            // The level object is named after the MissionName value of its index.
            Assert.Equal(((MissionName)index).ToString(), mission.name);
            return Assert.IsType<T>(mission);
        }

        /// <summary>
        /// What a prefab pickup without a pop-up does once the screen takes taps: the items fly to the bag.
        /// </summary>
        protected void Give(params string[] items)
        {
            // The items only fly to the bag once no blocker is up.
            Ready();
            foreach (string item in items)
            {
                // Without false, the item flies and its trigger stays off until it lands.
                Bag.GetItem(item);
            }
        }

        /// <summary>
        /// Waits, as the player must, until the screen takes taps: no loading nor floating blocker is up.
        /// </summary>
        protected void Ready(float maxSeconds = 10)
        {
            // Both blockers must stop taking raycasts; either one alone still swallows taps.
            StepUntil(() => !UIRoot.Instance.m_LoadingBg.raycastTarget && !UIRoot.Instance.m_FloatingBg.raycastTarget,
                maxSeconds);
        }

        /// <summary>A tap on the level's object, once the screen takes taps.</summary>
        protected void TapLevel(string method, object argument = null)
        {
            Ready();
            Tap(MissionManager.Instance.m_MissionNow.name, method, argument);
        }

        /// <summary>
        /// Taps the item in the bag, once the screen takes taps and the item has landed there (its trigger is off while
        /// it flies); it is then the selected one.
        /// </summary>
        protected void Select(string item)
        {
            Ready();
            // Inactive slots and slots with no info are skipped, so only real items match.
            BagItem bagItem = Bag.m_VerticalTrans.Cast<Transform>().Select(t => t.GetComponent<BagItem>())
                .FirstOrDefault(b => b.gameObject.activeSelf && b.m_Info != null && b.m_Info.m_ItemName == item);
            Assert.True(bagItem != null, item + " is not in the bag");
            // The item can only be tapped once it has landed.
            StepUntil(() => bagItem.m_Trigger.enabled);
            bagItem.Btn_ItemClick();
            Assert.True(Bag.IsSelect(item));
        }

        /// <summary>Taps the item in the bag, then the level's object with it selected.</summary>
        protected void Use(string item, string method, object argument = null)
        {
            Select(item);
            TapLevel(method, argument);
        }

        /// <summary>The result window comes up with the win, and the next level is unlocked.</summary>
        protected void AssertWon(int index, float maxSeconds = 30)
        {
            // Index 0 of the result objects is the win.
            Result(0, maxSeconds);
            Assert.Equal(index + 1, GameDataManager.Mission);
        }

        /// <summary>The result window comes up with the failure and its picture; that failure is collected.</summary>
        protected void AssertLost(int failIndex, float maxSeconds = 30)
        {
            Assert.True(Result(1, maxSeconds).m_FailAnim[failIndex].activeSelf);
            Assert.True(GameDataManager.GetSetttingData("Collect" + failIndex, false));
        }

        /// <summary>The result window, not up before, comes up in time with only that result (0 win, 1 fail).</summary>
        private Window_Result Result(int shown, float maxSeconds)
        {
            // Fails if the result came up early, before the step that should end the level.
            Assert.False(IsOpen(WindowName.Window_Result));
            StepUntil(() => IsOpen(WindowName.Window_Result), maxSeconds);
            Window_Result result = Window<Window_Result>(WindowName.Window_Result);
            Assert.True(result.m_ResultGos[shown].activeSelf);
            // 1 - shown is the other result, which must stay hidden.
            Assert.False(result.m_ResultGos[1 - shown].activeSelf);
            return result;
        }
    }
}
