/*
 * Plays levels 21 to 30 with the LevelTest helpers, opening each level by zero-based index. For
 * level 22, WatchTheBoyDance starts the dance and copies the moves in Mission28's private
 * m_Random. TapArrows then replays them through the private m_ButtonDirections, so both fields
 * must keep those names and types. Several levels set a GameDataManager operation flag directly in
 * place of a step. Level 30 checks the result window's pass panel and the PassAllLevel setting
 * instead of AssertWon.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace BRAVOLIO.Tests
{
    /// <summary>
    /// Levels 21 to 30 (classes Mission30, Mission28, Mission27, Mission21, Mission22, Mission23, Mission25, Mission26,
    /// Mission20, Mission15), each played from its level button to a win and to one of its failures.
    /// </summary>
    public class Levels21To30Tests : LevelTest
    {
        [Fact]
        public void Level21WinsWhenTheLawnIsDown()
        {
            Level<Mission30>(20);
            GameDataManager.SetOperation("SetM16CaoDi"); // the lawn, laid by a prefab component
            TapLevel("Btn_Rideo");
            AssertWon(20);
        }

        [Fact]
        public void Level21FailsOnTheStoneThrownTwice()
        {
            Level<Mission30>(20);
            // Two taps on Btn_Stone give the same failure 28 as level 16's stone test.
            TapLevel("Btn_Stone");
            TapLevel("Btn_Stone");
            AssertLost(28);
        }

        /// <summary>Starts the boy's dance on the radio and waits for the arrows; the moves he drew are read from the level.</summary>
        private int[] WatchTheBoyDance(Mission28 mission)
        {
            TapLevel("Btn_Rideo");
            Step();
            // Ready gets 400, the same number passed to AssertWon and AssertLost for this level.
            Ready(400);
            // The array is cloned so the losing test can change a move without touching the
            // level's own m_Random.
            return (int[])((int[])typeof(Mission28).GetField("m_Random", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mission)).Clone();
        }

        /// <summary>Taps, for each move, the arrow button that the level turned to that direction.</summary>
        private static void TapArrows(Mission28 mission, int[] moves)
        {
            // m_ButtonDirections holds the direction each button stands for, and IndexOf finds the
            // button for a move. For example, list {2, 0, 3, 1} and move 3 give button 2. A move
            // missing from the list gives -1, and the indexer then throws.
            List<int> buttons = (List<int>)typeof(Mission28).GetField("m_ButtonDirections", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mission);
            foreach (int move in moves)
            {
                mission.m_DirectionsActive[buttons.IndexOf(move)].GetComponent<Button>().onClick.Invoke();
            }
        }

        [Fact]
        public void Level22WinsByRepeatingTheBoysMoves()
        {
            Mission28 mission = Level<Mission28>(21);
            TapArrows(mission, WatchTheBoyDance(mission));
            AssertWon(21, 400);
        }

        [Fact]
        public void Level22FailsOnAWrongLastMove()
        {
            Mission28 mission = Level<Mission28>(21);
            int[] moves = WatchTheBoyDance(mission);
            // Changes only the sixth move to the next direction mod 4, so 3 becomes 0. The new
            // value always differs from the drawn one while moves stay in 0 to 3.
            moves[5] = (moves[5] + 1) % 4;
            TapArrows(mission, moves);
            AssertLost(25, 400);
        }

        [Fact]
        public void Level23WinsWhenTheHighBeamMakesTheBoyCrash()
        {
            Level<Mission27>(22);
            Give("M27YuanGuangDeng");
            // The high beam goes on Btn_BigMom before the radio tap; without it the same tap loses
            // (failure 38).
            Use("M27YuanGuangDeng", "Btn_BigMom");
            TapLevel("Btn_Rideo");
            AssertWon(22);
        }

        [Fact]
        public void Level23FailsWhenTheRadioStartsWithTheBoyStillRiding()
        {
            Level<Mission27>(22);
            TapLevel("Btn_Rideo");
            AssertLost(38);
        }

        [Fact]
        public void Level24WinsWithTheDroneTheBananaAndTheVendorsSeat()
        {
            Level<Mission21>(23);
            Give("M21WuRenJI");
            Use("M21WuRenJI", "Btn_Bag");
            // M21XiangJiao is not given; it is expected from the drone used on Btn_Bag.
            // Btn_Vendors then gets the banana and a plain tap.
            Use("M21XiangJiao", "Btn_Vendors");
            TapLevel("Btn_Vendors");
            TapLevel("Btn_Rideo");
            AssertWon(23);
        }

        [Fact]
        public void Level24FailsWhenTheBoyIsTouched()
        {
            Level<Mission21>(23);
            TapLevel("Btn_Boy");
            AssertLost(21);
        }

        [Fact]
        public void Level25WinsWhenTheDressedElderlyScareTheFightersAway()
        {
            Level<Mission22>(24);
            Give("M6HaiBao");
            // The poster goes on Btn_Fighters here, while the failing test gives it to Btn_Man.
            Use("M6HaiBao", "Btn_Fighters");
            Give("M22LianGongFu");
            Use("M22LianGongFu", "Btn_People");
            TapLevel("Btn_Rideo");
            AssertWon(24);
        }

        [Fact]
        public void Level25FailsWithTheMerchantsSword()
        {
            Level<Mission22>(24);
            Give("M6HaiBao");
            Use("M6HaiBao", "Btn_Man");
            Assert.Equal(0, Time.timeScale); // the sword is shown in the item panel, the game waits
            Tap("Window_Bag", "ClosePropInfo");
            // M22TaiJiJian is never given; it is expected from the poster used on Btn_Man above.
            Use("M22TaiJiJian", "Btn_BigMom");
            AssertLost(47);
        }

        [Fact]
        public void Level26WinsWhenTenItemsAreSorted()
        {
            Level<Mission23>(25);
            Give("M23XiangJiaoShouTao");
            Use("M23XiangJiaoShouTao", "Btn_PaintBucket");
            // The outer index is the bin passed to SetGarbage: M23XiangJiaoPi and M7YuGuTou go to
            // bin 0, the next three to bin 1, and so on.
            string[][] bins =
            {
                new[] { "M23XiangJiaoPi", "M7YuGuTou" },
                new[] { "M23XiangJiaoShouTao", "M23HuaiDiaoDeWuRenJi", "M23ZhiXiangZi" },
                new[] { "M23YouQiTong", "M7GuoQiYaoWu", "M23YingGuangDeng" },
                new[] { "M23DaGuTou", "M23HeTaoKe" },
            };
            for (int bin = 0; bin < bins.Length; bin++)
            {
                foreach (string item in bins[bin])
                {
                    // Give is skipped for two items. The gloves were given and used above, and
                    // M23YouQiTong is expected from that paint bucket use.
                    if (item != "M23XiangJiaoShouTao" && item != "M23YouQiTong")
                    {
                        Give(item);
                    }
                    Use(item, "SetGarbage", bin);
                }
            }
            TapLevel("Btn_Rideo");
            AssertWon(25);
        }

        [Fact]
        public void Level26FailsOnAnEmptyHandAtTheBin()
        {
            Level<Mission23>(25);
            // Tapping bin 2 with nothing held loses at once.
            TapLevel("SetGarbage", 2);
            AssertLost(5);
        }

        [Fact]
        public void Level27WinsOnTheBannerLaidOnceTheChildrenAreGone()
        {
            Level<Mission25>(26);
            Give("M25YinYueFuHao");
            Use("M25YinYueFuHao", "Btn_Baldachine");
            // Waits 1.5 after the notes before ChildenAway is set (spelled as the game uses it).
            // The banner on Btn_Ground then leads to a win with the radio.
            Step(1.5f);
            GameDataManager.SetOperation("ChildenAway"); // the prefab's component on the board the notes made clickable
            Give("M25HengFu");
            Use("M25HengFu", "Btn_Ground");
            TapLevel("Btn_Rideo");
            AssertWon(26);
        }

        [Fact]
        public void Level27FailsOnTheBannerLaidWithTheChildrenThere()
        {
            Level<Mission25>(26);
            Give("M25HengFu");
            Use("M25HengFu", "Btn_Ground");
            // The same banner before ChildenAway is set gives failure 50.
            AssertLost(50);
        }

        [Fact]
        public void Level28WinsWithTheLensSet()
        {
            Level<Mission26>(27);
            GameDataManager.SetOperation("SetM26JingTou"); // the lens, set up by a prefab component
            TapLevel("Btn_Rideo");
            AssertWon(27);
        }

        [Fact]
        public void Level28FailsWithoutTheLens()
        {
            Level<Mission26>(27);
            TapLevel("Btn_Rideo");
            AssertLost(52);
        }

        [Fact]
        public void Level29WinsWhenTheBoysLeaveAndTheCandlesAreOut()
        {
            Level<Mission20>(28);
            Give("M20AiXin");
            // The heart goes on Btn_Boy before the extinguisher goes on Btn_Candle; the failing
            // test below uses the extinguisher alone.
            Use("M20AiXin", "Btn_Boy");
            Give("M20MieHuoQi");
            Use("M20MieHuoQi", "Btn_Candle");
            TapLevel("Btn_Rideo");
            AssertWon(28);
        }

        [Fact]
        public void Level29FailsOnTheExtinguisherBeforeTheBoysLeave()
        {
            Level<Mission20>(28);
            Give("M20MieHuoQi");
            Use("M20MieHuoQi", "Btn_Candle");
            AssertLost(54);
        }

        [Fact]
        public void Level30EndsTheGameWithTheBluePill()
        {
            Level<Mission15>(29);
            Give("M15HaiBao");
            Use("M15HaiBao", "Btn_Keanu");
            // One second after the poster on Btn_Keanu, the blue pill goes on Btn_BigMom and the
            // second panel's radio is tapped.
            Step(1);
            Give("M15LanYaoWan");
            Use("M15LanYaoWan", "Btn_BigMom");
            TapLevel("Btn_Panel2Rideo");
            StepUntil(() => IsOpen(WindowName.Window_Result));
            Assert.True(Window<Window_Result>(WindowName.Window_Result).PassLevelPanel.activeSelf);
            // GetSetttingData, read with a default of false, must return true, so the setting has
            // been written by this point.
            Assert.True(GameDataManager.GetSetttingData("PassAllLevel", false));
        }

        [Fact]
        public void Level30FailsOnThePigeonsOfTheFirstPanel()
        {
            Level<Mission15>(29);
            TapLevel("Btn_Rideo");
            AssertLost(27);
        }
    }
}
