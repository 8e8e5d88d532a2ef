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
    public class Levels21To30Tests : GameTest
    {
        private static Window_Bag Bag
        {
            get { return Window<Window_Bag>(WindowName.Window_Bag); }
        }

        /// <summary>Saves the progress up to the level before it, as the game does, and starts it from its button.</summary>
        private MissionBase Reach(int index)
        {
            GameDataManager.Mission = index;
            StartGame();
            MissionBase mission = StartLevel(index);
            Assert.Equal(((MissionName)index).ToString(), mission.name);
            return mission;
        }

        /// <summary>What a prefab pickup does: the item goes into the bag.</summary>
        private void Pick(string item)
        {
            Ready();
            Bag.GetItem(item);
        }

        /// <summary>Waits until the screen takes touches again.</summary>
        private void Ready(float maxSeconds = 30)
        {
            StepUntil(() => !UIRoot.Instance.m_LoadingBg.raycastTarget, maxSeconds);
        }

        /// <summary>A tap on the level's object, once the screen takes touches.</summary>
        private void Press(string method, object argument = null)
        {
            Ready();
            Tap(MissionManager.Instance.m_MissionNow.name, method, argument);
        }

        /// <summary>Taps the item in the bag once it has landed there, then the level's object with it selected.</summary>
        private void Use(string item, string method, object argument = null)
        {
            Ready();
            Transform items = Bag.m_VerticalTrans;
            for (int i = 0; i < items.childCount; i++)
            {
                BagItem bagItem = items.GetChild(i).GetComponent<BagItem>();
                if (bagItem.gameObject.activeSelf && bagItem.m_Info.m_ItemName == item)
                {
                    StepUntil(() => bagItem.m_Trigger.enabled);
                    bagItem.Btn_ItemClick();
                    Press(method, argument);
                    return;
                }
            }
            Assert.Fail(item + " is not in the bag");
        }

        private void Won(int index, float maxSeconds = 30)
        {
            StepUntil(() => IsOpen(WindowName.Window_Result), maxSeconds);
            Window_Result result = Window<Window_Result>(WindowName.Window_Result);
            Assert.True(result.m_ResultGos[0].activeSelf);
            Assert.False(result.m_ResultGos[1].activeSelf);
            Assert.Equal(index + 1, GameDataManager.Mission);
        }

        private void Lost(int failIndex, float maxSeconds = 30)
        {
            StepUntil(() => IsOpen(WindowName.Window_Result), maxSeconds);
            Window_Result result = Window<Window_Result>(WindowName.Window_Result);
            Assert.True(result.m_ResultGos[1].activeSelf);
            Assert.False(result.m_ResultGos[0].activeSelf);
            Assert.True(result.m_FailAnim[failIndex].activeSelf);
            Assert.True(GameDataManager.GetSetttingData("Collect" + failIndex, false));
        }

        [Fact]
        public void Level21WinsWhenTheLawnIsDown()
        {
            Reach(20);
            GameDataManager.SetOperation("SetM16CaoDi"); // the lawn, laid by a prefab component
            Press("Btn_Rideo");
            Won(20);
        }

        [Fact]
        public void Level21FailsOnTheStoneThrownTwice()
        {
            Reach(20);
            Press("Btn_Stone");
            Press("Btn_Stone");
            Lost(28);
        }

        /// <summary>Starts the boy's dance on the radio and waits for the arrows; the moves he drew are read from the level.</summary>
        private int[] WatchTheBoyDance(Mission28 mission)
        {
            Press("Btn_Rideo");
            Step();
            Ready(400);
            return (int[])((int[])typeof(Mission28).GetField("m_Random", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mission)).Clone();
        }

        /// <summary>Taps, for each move, the arrow button that the level turned to that direction.</summary>
        private static void TapArrows(Mission28 mission, int[] moves)
        {
            List<int> buttons = (List<int>)typeof(Mission28).GetField("list", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mission);
            foreach (int move in moves)
            {
                mission.m_DirectionsActive[buttons.IndexOf(move)].GetComponent<Button>().onClick.Invoke();
            }
        }

        [Fact]
        public void Level22WinsByRepeatingTheBoysMoves()
        {
            Mission28 mission = (Mission28)Reach(21);
            TapArrows(mission, WatchTheBoyDance(mission));
            Won(21, 400);
        }

        [Fact]
        public void Level22FailsOnAWrongLastMove()
        {
            Mission28 mission = (Mission28)Reach(21);
            int[] moves = WatchTheBoyDance(mission);
            moves[5] = (moves[5] + 1) % 4;
            TapArrows(mission, moves);
            Lost(25, 400);
        }

        [Fact]
        public void Level23WinsWhenTheHighBeamMakesTheBoyCrash()
        {
            Reach(22);
            Pick("M27YuanGuangDeng");
            Use("M27YuanGuangDeng", "Btn_BigMom");
            Press("Btn_Rideo");
            Won(22);
        }

        [Fact]
        public void Level23FailsWhenTheRadioStartsWithTheBoyStillRiding()
        {
            Reach(22);
            Press("Btn_Rideo");
            Lost(38);
        }

        [Fact]
        public void Level24AfterLevel23DoesNotKeepItsBoyAway()
        {
            Reach(22);
            Pick("M27YuanGuangDeng");
            Use("M27YuanGuangDeng", "Btn_BigMom");
            Press("Btn_Rideo");
            Won(22);
            Tap("Window_Result", "Btn_Next");
            Step();
            Assert.Equal("Mission21", MissionManager.Instance.m_MissionNow.name);
            Press("Btn_Rideo");
            Lost(21);
        }

        [Fact]
        public void Level24WinsWithTheDroneTheBananaAndTheVendorsSeat()
        {
            Reach(23);
            Pick("M21WuRenJI");
            Use("M21WuRenJI", "Btn_Bag");
            Use("M21XiangJiao", "Btn_Vendors");
            Press("Btn_Vendors");
            Press("Btn_Rideo");
            Won(23);
        }

        [Fact]
        public void Level24FailsWhenTheBoyIsTouched()
        {
            Reach(23);
            Press("Btn_Boy");
            Lost(21);
        }

        [Fact]
        public void Level25WinsWhenTheDressedElderlyScareTheFightersAway()
        {
            Reach(24);
            Pick("M6HaiBao");
            Use("M6HaiBao", "Btn_Fighters");
            Pick("M22LianGongFu");
            Use("M22LianGongFu", "Btn_People");
            Press("Btn_Rideo");
            Won(24);
        }

        [Fact]
        public void Level25FailsWithTheMerchantsSword()
        {
            Reach(24);
            Pick("M6HaiBao");
            Use("M6HaiBao", "Btn_Man");
            Assert.Equal(0, Time.timeScale); // the sword is shown in the item panel, the game waits
            Tap("Window_Bag", "ClosePropInfo");
            Use("M22TaiJiJian", "Btn_BigMom");
            Lost(47);
        }

        [Fact]
        public void Level26WinsWhenTenItemsAreSorted()
        {
            Reach(25);
            Pick("M23XiangJiaoShouTao");
            Use("M23XiangJiaoShouTao", "Btn_PaintBucket");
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
                    if (item != "M23XiangJiaoShouTao" && item != "M23YouQiTong")
                    {
                        Pick(item);
                    }
                    Use(item, "SetGarbage", bin);
                }
            }
            Press("Btn_Rideo");
            Won(25);
        }

        [Fact]
        public void Level26FailsOnAnEmptyHandAtTheBin()
        {
            Reach(25);
            Press("SetGarbage", 2);
            Lost(5);
        }

        [Fact]
        public void Level27WinsOnTheBannerLaidOnceTheChildrenAreGone()
        {
            Reach(26);
            Pick("M25YinYueFuHao");
            Use("M25YinYueFuHao", "Btn_Baldachine");
            Step(1.5f);
            GameDataManager.SetOperation("ChildenAway"); // the prefab's component on the board the notes made clickable
            Pick("M25HengFu");
            Use("M25HengFu", "Btn_Ground");
            Press("Btn_Rideo");
            Won(26);
        }

        [Fact]
        public void Level27FailsOnTheBannerLaidWithTheChildrenThere()
        {
            Reach(26);
            Pick("M25HengFu");
            Use("M25HengFu", "Btn_Ground");
            Lost(50);
        }

        [Fact]
        public void Level28WinsWithTheLensSet()
        {
            Reach(27);
            GameDataManager.SetOperation("SetM26JingTou"); // the lens, set up by a prefab component
            Press("Btn_Rideo");
            Won(27);
        }

        [Fact]
        public void Level28FailsWithoutTheLens()
        {
            Reach(27);
            Press("Btn_Rideo");
            Lost(52);
        }

        [Fact]
        public void Level29WinsWhenTheBoysLeaveAndTheCandlesAreOut()
        {
            Reach(28);
            Pick("M20AiXin");
            Use("M20AiXin", "Btn_Boy");
            Pick("M20MieHuoQi");
            Use("M20MieHuoQi", "Btn_Candle");
            Press("Btn_Rideo");
            Won(28);
        }

        [Fact]
        public void Level29FailsOnTheExtinguisherBeforeTheBoysLeave()
        {
            Reach(28);
            Pick("M20MieHuoQi");
            Use("M20MieHuoQi", "Btn_Candle");
            Lost(54);
        }

        [Fact]
        public void Level30EndsTheGameWithTheBluePill()
        {
            Reach(29);
            Pick("M15HaiBao");
            Use("M15HaiBao", "Btn_Keanu");
            Step(1);
            Pick("M15LanYaoWan");
            Use("M15LanYaoWan", "Btn_BigMom");
            Press("Btn_Panel2Rideo");
            StepUntil(() => IsOpen(WindowName.Window_Result));
            Assert.True(Window<Window_Result>(WindowName.Window_Result).PassLevelPanel.activeSelf);
            Assert.True(GameDataManager.GetSetttingData("PassAllLevel", false));
        }

        [Fact]
        public void Level30FailsOnThePigeonsOfTheFirstPanel()
        {
            Reach(29);
            Press("Btn_Rideo");
            Lost(27);
        }
    }
}
