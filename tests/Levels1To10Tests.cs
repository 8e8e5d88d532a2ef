/*
 * Plays levels 2 to 10 through the LevelTest helpers, opening each level by zero-based index and
 * checking AssertWon or AssertLost with two numbers each. Taps name the window as well as the
 * button. Items arrive through PickUp, and Select then makes one the held item for the next tap.
 * Level 9's shovel step is set through GameDataManager.SetOperation instead of being played.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace BRAVOLIO.Tests
{
    /// <summary>
    /// Levels 1 to 10 (Mission1, 2, 3, 4, 6, 7, 11, 8, 9, 10) played from their level button to a win and to a failure.
    /// </summary>
    public class Levels1To10Tests : LevelTest
    {
        /// <summary>
        /// What a prefab pickup with a pop-up does: the item pops up (the game pauses), the player closes the pop-up.
        /// </summary>
        private void PickUp(string item, System.Action complete = null)
        {
            Bag.PopAddItem(item);
            // complete runs while the pop-up is still open; level 7 passes mission.GetProp here.
            complete?.Invoke();
            Tap("Window_Bag", "ClosePropInfo");
            // Steps once after closing, so the caller's next action starts on a later frame.
            Step();
        }

        [Fact]
        public void Level2_KickTheBallThenRadioWins()
        {
            // Index 1 is level 2; Tap takes the window name, Mission2, before the button.
            Level<Mission2>(1);
            Tap("Mission2", "Btn_Kickout");
            Ready();
            Tap("Mission2", "Btn_Radio");
            AssertWon(1, 7);
        }

        [Fact]
        public void Level2_RadioFirstBreaksIt()
        {
            Level<Mission2>(1);
            Tap("Mission2", "Btn_Radio");
            AssertLost(0, 11);
        }

        [Fact]
        public void Level3_WrenchRepairsThenRadioWins()
        {
            Level<Mission3>(2);
            PickUp("M3BanShou");
            Select("M3BanShou");
            Tap("Mission3", "Btn_Radio");
            Ready();
            // The first radio tap with the wrench selected is the repair. Afterwards nothing is
            // selected in the bag, and only the second tap wins.
            Assert.False(Bag.IsSelect());
            Tap("Mission3", "Btn_Radio");
            AssertWon(2, 6);
        }

        [Fact]
        public void Level3_ThirdKickBreaksRadio()
        {
            Level<Mission3>(2);
            // Three taps 0.2 apart without the wrench; the third one loses.
            for (int i = 0; i < 3; i++)
            {
                Tap("Mission3", "Btn_Radio");
                Step(0.2f);
            }
            AssertLost(1, 6);
        }

        [Fact]
        public void Level4_BagSpeakerButtonSilencesThenRadioWins()
        {
            Level<Mission4>(3);
            // On this level the bag window shows Miss4SoundsButton, and tapping Btn_M4Sound comes
            // before the radio.
            Assert.True(Bag.Miss4SoundsButton.gameObject.activeSelf);
            Tap("Window_Bag", "Btn_M4Sound");
            Tap("Mission4", "Btn_Rideo");
            AssertWon(3, 7);
        }

        [Fact]
        public void Level4_RadioInTheNoiseFails()
        {
            Level<Mission4>(3);
            Tap("Mission4", "Btn_Rideo");
            AssertLost(2, 3);
        }

        [Fact]
        public void Level5_PosterForCdDThenFightEndWins()
        {
            Mission6 mission = Level<Mission6>(4);
            PickUp("M6HaiBao");
            Select("M6HaiBao");
            Tap("Mission6", "Btn_Man");
            // Giving the poster to Btn_Man shows GetCD. The CD picked up next is M6GuangDieD, and
            // using it on the radio shows Fight.
            Assert.True(mission.GetCD.gameObject.activeSelf);
            PickUp("M6GuangDieD");
            Select("M6GuangDieD");
            Tap("Mission6", "Btn_Rideo");
            Assert.True(mission.Fight.activeSelf);
            Step(1);
            // After one second of the fight, FightEndAction is called directly on the Fight
            // object's FightEnd component.
            mission.Fight.GetComponent<FightEnd>().FightEndAction();
            AssertWon(4, 7);
        }

        [Fact]
        public void Level5_WrongCdBringsTheGarbageDown()
        {
            Level<Mission6>(4);
            // M6GuangDieA on the radio, instead of D, ends in the loss.
            PickUp("M6GuangDieA");
            Select("M6GuangDieA");
            Tap("Mission6", "Btn_Rideo");
            AssertLost(3, 3);
        }

        [Fact]
        public void Level6_SevenItemsSortedThenRadioWins()
        {
            Level<Mission7>(5);
            // items and bins are parallel arrays: item i goes to bin bins[i]. For example,
            // M7DianChi at index 3 goes to bin 2, and Level6_WrongBinFails puts it in bin 0 and
            // loses.
            string[] items = { "M7PingGuoHe", "M7YuGuTou", "M7GuanTou", "M7DianChi", "M7GuoQiYaoWu", "M7WeiShengZhi", "M7YanTou" };
            int[] bins = { 0, 0, 1, 2, 2, 3, 3 };
            for (int i = 0; i < items.Length; i++)
            {
                PickUp(items[i]);
                Select(items[i]);
                Tap("Mission7", "SetGarbage", bins[i]);
            }
            Tap("Mission7", "Btn_Rideo");
            AssertWon(5, 7);
        }

        [Fact]
        public void Level6_WrongBinFails()
        {
            Level<Mission7>(5);
            PickUp("M7DianChi");
            Select("M7DianChi");
            Tap("Mission7", "SetGarbage", 0);
            AssertLost(6, 3);
        }

        [Fact]
        public void Level7_FourReedsMakeTheMatThatWins()
        {
            Mission11 mission = Level<Mission11>(6);
            for (int i = 0; i < 4; i++)
            {
                PickUp("M11LuWei", mission.GetProp);
            }
            // After the fourth reed the game pauses again (timeScale 0, awaited for up to 2) for
            // the mat's pop-up. It is closed, and then no bag item named M11LuWei may remain.
            StepUntil(() => Time.timeScale == 0, 2);
            Tap("Window_Bag", "ClosePropInfo");
            Step();
            Assert.DoesNotContain(Object.FindObjectsOfType<BagItem>(), i => i.m_Info != null && i.m_Info.m_ItemName == "M11LuWei");
            Select("M11LuWeiCaoDian");
            Tap("Mission11", "Btn_Rideo");
            AssertWon(6, 8);
        }

        [Fact]
        public void Level7_RadioWithoutTheMatSlips()
        {
            Level<Mission11>(6);
            Tap("Mission11", "Btn_Rideo");
            AssertLost(7, 4);
        }

        /// <summary>The fountains' two sprites (on, off), as the prefab has them.</summary>
        private void FountainsOff(Mission8 mission)
        {
            // Cuts the array to two sprites and then taps valves 0, 2 and 4. The assert fails the
            // calling test if GroundClose is not set afterwards.
            mission.m_GroundLampSprites = mission.m_GroundLampSprites.Take(2).ToArray();
            foreach (int lamp in new[] { 0, 2, 4 })
            {
                Tap("Mission8", "Btn_GroundLamp", lamp);
            }
            Assert.True(GameDataManager.GetOperation("GroundClose"));
        }

        [Fact]
        public void Level8_FountainsOffAndClothesOnThenRadioWins()
        {
            Mission8 mission = Level<Mission8>(7);
            FountainsOff(mission);
            PickUp("M8YiWu");
            Select("M8YiWu");
            Tap("Mission8", "Btn_Boy");
            Tap("Mission8", "Btn_Rideo");
            AssertWon(7, 7);
        }

        [Fact]
        public void Level8_ShowerHeadOnTheBoySpraysTheCrowd()
        {
            // Both level 8 tests close the fountains first; they differ only in the item used on
            // Btn_Boy.
            Mission8 mission = Level<Mission8>(7);
            FountainsOff(mission);
            PickUp("M8HuaSa");
            Select("M8HuaSa");
            Tap("Mission8", "Btn_Boy");
            Tap("Mission8", "Btn_Rideo");
            AssertLost(13, 4);
        }

        [Fact]
        public void Level9_CleanSlideTwoSlidesAndShovelOnThePitWins()
        {
            Mission9 mission = Level<Mission9>(8);
            PickUp("M9GanJingDeBu");
            Select("M9GanJingDeBu");
            // The clean cloth goes on the slide first, then two more slide taps, each waited out.
            // After them BoyLeave must be set and the shovel shown.
            Tap("Mission9", "Btn_Slide");
            for (int i = 0; i < 2; i++)
            {
                Tap("Mission9", "Btn_Slide");
                Ready();
            }
            Assert.True(GameDataManager.GetOperation("BoyLeave"));
            Assert.True(mission.Shovel.gameObject.activeSelf);
            GameDataManager.SetOperation("SetM9ChanZi");
            Tap("Mission9", "Btn_Rideo");
            AssertWon(8, 7);
        }

        [Fact]
        public void Level9_SlidingOnTheDirtySlideFails()
        {
            Level<Mission9>(8);
            // Sliding without the clean cloth ends the level.
            Tap("Mission9", "Btn_Slide");
            AssertLost(16, 3);
        }

        [Fact]
        public void Level10_BucketWetsTheSandThenRadioWins()
        {
            Level<Mission10>(9);
            PickUp("M10ShuiTong");
            Select("M10ShuiTong");
            Tap("Mission10", "Btn_Bunkers");
            // The radio here is the Btn_Rideo with index 1.
            Tap("Mission10", "Btn_Rideo", 1);
            AssertWon(9, 7);
        }

        [Fact]
        public void Level10_DiggingShowsEachPitThenTiresBigMom()
        {
            Mission10 mission = Level<Mission10>(9);
            PickUp("M10ChanZi");
            Select("M10ChanZi");
            // Each of three shovel digs shows the i-th sprite of both SoilPitSprites and
            // MoundSprites, so dig 0 shows index 0. The fourth dig loses.
            for (int i = 0; i < 3; i++)
            {
                Tap("Mission10", "Btn_Bunkers");
                Ready();
                Assert.Same(mission.SoilPitSprites[i], mission.SoilPit.sprite);
                Assert.Same(mission.MoundSprites[i], mission.Mound.sprite);
            }
            Tap("Mission10", "Btn_Bunkers");
            AssertLost(19, 4);
        }
    }
}
