/*
 * Plays levels 11 to 20 through the LevelTest helpers. Each test opens a level by its zero-based
 * index (level 11 is index 10), gives items, applies them to named buttons and steps the game. It
 * ends with AssertWon on that same index or with AssertLost on a separate number. Many steps use
 * items the test never gives, and these rely on an earlier step having put them in the bag. Some
 * tests first hide prefab objects or cut sprite arrays down to two entries before playing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace BRAVOLIO.Tests
{
    /// <summary>
    /// Levels 11 to 20 (Mission5, 14, 19, 24, 29, 16, 17, 18, 12, 13), each played from its level button to a win
    /// and to one of its fail endings. Where the blank prefab lacks what the real one has (a pickup, a hidden
    /// object, a short sprite list), the test does that part through the game's own calls.
    /// </summary>
    public class Levels11To20Tests : LevelTest
    {
        [Fact]
        public void Level11PoleTearsTheAdThenRadioWins()
        {
            Level<Mission5>(10);
            Give("M5Lyj");
            Use("M5Lyj", "TearAd");
            Ready();
            // The radio is tapped only after the ad is torn. The next test taps it with nothing
            // done and gets AssertLost(21) instead.
            TapLevel("Btn_Rideo");
            AssertWon(10);
        }

        [Fact]
        public void Level11RadioBeforeTheAdIsTornLoses()
        {
            Level<Mission5>(10);
            TapLevel("Btn_Rideo");
            AssertLost(21);
        }

        [Fact]
        public void Level12FourArrowsThenCopyingTheBoysDanceWins()
        {
            Mission14 level = Level<Mission14>(11);
            // The prefab hides the controller's arrows and gives each dance move two frames.
            for (int i = 0; i < 4; i++)
            {
                // Only entries 0 to 3 of m_Directions are hidden. The loop stops at four, so any
                // further entries stay as they are.
                level.m_Directions[i].gameObject.SetActive(false);
            }
            // All eight dance arrays are cut to their first two frames. Take(2) leaves an array of
            // one frame as it is.
            level.PersonUp = level.PersonUp.Take(2).ToArray();
            level.PersonDown = level.PersonDown.Take(2).ToArray();
            level.PersonLeft = level.PersonLeft.Take(2).ToArray();
            level.PersonRight = level.PersonRight.Take(2).ToArray();
            level.ControlUp = level.ControlUp.Take(2).ToArray();
            level.ControlDown = level.ControlDown.Take(2).ToArray();
            level.ControlLeft = level.ControlLeft.Take(2).ToArray();
            level.ControlRight = level.ControlRight.Take(2).ToArray();
            // moves keeps the order PersonUp, PersonDown, PersonLeft, PersonRight. The index found
            // in it is later passed unchanged to TapLevel("Btn_Direction", move), so this order
            // must match those buttons.
            Sprite[][] moves = { level.PersonUp, level.PersonDown, level.PersonLeft, level.PersonRight };
            string[] arrows = { "M14Shang", "M14Xia", "M14Zuo", "M14You" };
            Give(arrows);
            foreach (string arrow in arrows)
            {
                Use(arrow, "Btn_BigMom");
            }
            TapLevel("Btn_Rideo");
            // Watch the boy dance: each move starts on its first frame.
            List<int> seen = new List<int>();
            Sprite last = null;
            // Steps frame by frame until the loading background stops taking raycasts. Each time
            // Person's sprite changes, FindIndex looks for the move whose first frame it is, and a
            // sprite that is no move's first frame (index -1) is not recorded.
            StepUntil(() =>
            {
                if (level.Person.sprite != last)
                {
                    last = level.Person.sprite;
                    int move = Array.FindIndex(moves, m => m[0] == last);
                    if (move >= 0) seen.Add(move);
                }
                return !UIRoot.Instance.m_LoadingBg.raycastTarget;
            });
            // seen only grows when the sprite changes, so a first frame held over several frames
            // counts once.
            Assert.Equal(6, seen.Count);
            foreach (int move in seen)
            {
                // Replays the recorded moves in order, one second apart: for example seen {2, 0,
                // ...} taps Btn_Direction 2 and then 0.
                TapLevel("Btn_Direction", move);
                Step(1);
            }
            AssertWon(11);
        }

        [Fact]
        public void Level12RadioWithoutTheArrowsLoses()
        {
            Level<Mission14>(11);
            TapLevel("Btn_Rideo");
            AssertLost(25);
        }

        [Fact]
        public void Level13NoParkingSignSendsTheCarAwayThenRadioWins()
        {
            Mission19 level = Level<Mission19>(12);
            // Both StopSign objects are hidden before the two items go on Btn_StopSign, first
            // M19PZiMu and then M19BuTiao.
            level.StopSign[0].gameObject.SetActive(false);
            level.StopSign[1].gameObject.SetActive(false);
            Give("M19PZiMu", "M19BuTiao");
            Use("M19PZiMu", "Btn_StopSign");
            Use("M19BuTiao", "Btn_StopSign");
            Step();
            Ready();
            TapLevel("Btn_Rideo");
            AssertWon(12);
        }

        [Fact]
        public void Level13RadioWhileTheCarHonksLoses()
        {
            Level<Mission19>(12);
            TapLevel("Btn_Rideo");
            AssertLost(2);
        }

        [Fact]
        public void Level13ScissorsOnTheWireFenceLoses()
        {
            Level<Mission19>(12);
            // The loss comes from this item use alone, with no radio tap.
            Give("M18JianDao");
            Use("M18JianDao", "Btn_Wire");
            AssertLost(58);
        }

        [Fact]
        public void Level14ValvesClosedAndBoyDousedThenRadioWins()
        {
            Mission24 level = Level<Mission24>(13);
            // Two valve pictures, open and closed; valves 0, 2 and 4 start open.
            level.m_GroundLampSprites = level.m_GroundLampSprites.Take(2).ToArray();
            // Each of the three valves that start open gets one tap before the bucket is used on
            // Btn_Boy.
            TapLevel("Btn_GroundLamp", 0);
            TapLevel("Btn_GroundLamp", 2);
            TapLevel("Btn_GroundLamp", 4);
            Give("M10ShuiTong");
            Use("M10ShuiTong", "Btn_Boy");
            Step();
            Ready();
            TapLevel("Btn_Rideo");
            AssertWon(13);
        }

        [Fact]
        public void Level14RadioWhileTheFountainsRunLoses()
        {
            Level<Mission24>(13);
            TapLevel("Btn_Rideo");
            AssertLost(12);
        }

        [Fact]
        public void Level15ConsoleBuiltFromFourPartsWins()
        {
            Mission29 level = Level<Mission29>(14);
            // Console entries 1 to 4 are hidden, and entry 0 is left as it is.
            for (int i = 1; i <= 4; i++)
            {
                level.Console[i].gameObject.SetActive(false);
            }
            Give("M27LuoSiDao", "M29LanSeGuangGaoPai", "M29LanSeChangTiao");
            // Repairs parts 1 and 2 with the same item. Each repair shows a bag pop-up, so the
            // test waits for its close mask and closes it before the next use.
            foreach (int part in new[] { 1, 2 })
            {
                Use("M27LuoSiDao", "Btn_RepairItem", part);
                StepUntil(() => Bag.m_PropCloseMask.enabled);
                Tap("Window_Bag", "ClosePropInfo");
            }
            // M29YiZi and M29LuDeng are never given here. The test relies on the two repairs above
            // having added them to the bag.
            Use("M29YiZi", "Btn_Console");
            Use("M29LuDeng", "Btn_Console");
            Use("M29LanSeGuangGaoPai", "Btn_Console");
            Use("M29LanSeChangTiao", "Btn_Console");
            // The fourth console use decides the win on its own, with no radio tap.
            AssertWon(14);
        }

        [Fact]
        public void Level15TouchingTheLiveLampLoses()
        {
            Level<Mission29>(14);
            TapLevel("Btn_Light");
            AssertLost(26);
        }

        [Fact]
        public void Level15RedPillForTheBigMomLoses()
        {
            Level<Mission29>(14);
            Give("M15HongYaoWan");
            Use("M15HongYaoWan", "Btn_BigMom");
            AssertLost(56);
        }

        [Fact]
        public void Level16BananaForTheMonkeyAndAGrassMatThenRadioWins()
        {
            Level<Mission16>(15);
            Give("M13XiangJiao");
            // The banana goes on the Btn_Monkey with index 1.
            Use("M13XiangJiao", "Btn_Monkey", 1);
            Step();
            Ready();
            // Two grass pickups, each wired to the level's GetItem.
            Give("M16Cao");
            // Each grass is given and then its GetItem call is made before the next Give. After
            // the second call a pop-up opens, which is awaited and closed.
            TapLevel("GetItem");
            Give("M16Cao");
            TapLevel("GetItem");
            StepUntil(() => Bag.m_PropCloseMask.enabled);
            Tap("Window_Bag", "ClosePropInfo");
            // The mat laid on the walkway: the prefab's operation takes the item and sets its flag.
            Select("M16CaoDi");
            Bag.UseItem();
            GameDataManager.SetOperation("SetM16CaoDi");
            TapLevel("Btn_Rideo");
            AssertWon(15);
        }

        [Fact]
        public void Level16StoneKickedTwiceBreaksTheGlassAndLoses()
        {
            Level<Mission16>(15);
            // One kick does not end the level; the second tap on Btn_Stone does. Failure 28 is the
            // same number level 21 gets from its two stone taps.
            TapLevel("Btn_Stone");
            TapLevel("Btn_Stone");
            AssertLost(28);
        }

        [Fact]
        public void Level17CoinForSurfboardUncleFetchesRadioWins()
        {
            Level<Mission17>(16);
            Give("M17YingBi");
            Use("M17YingBi", "Btn_Man");
            // The coin use shows a pop-up, which is closed here. M17ChongLangBan, used next, is
            // not given and is expected from that exchange.
            Tap("Window_Bag", "ClosePropInfo");
            Use("M17ChongLangBan", "Btn_Uncle");
            Step();
            Ready();
            // The win comes from M17BoFangQi, also never given, used on Btn_BigMom rather than
            // from a radio tap.
            Use("M17BoFangQi", "Btn_BigMom");
            AssertWon(16);
        }

        [Fact]
        public void Level17TouchingTheCrabLoses()
        {
            Level<Mission17>(16);
            TapLevel("Btn_Crab");
            AssertLost(30);
        }

        [Fact]
        public void Level18DressedScarecrowScaresThePigeonsThenRadioWins()
        {
            Mission18 level = Level<Mission18>(17);
            level.CrossItem[0].gameObject.SetActive(false);
            level.CrossItem[1].gameObject.SetActive(false);
            Give("M18ShiTou");
            // The stone goes on the first Btn_Dove (index 0). Each use is followed by Step and
            // Ready, so its result plays out before the next item.
            Use("M18ShiTou", "Btn_Dove", 0);
            Step();
            Ready();
            Give("M18YuMao", "M18LuWei");
            Use("M18YuMao", "Btn_Tony");
            Step();
            Ready();
            Use("M18LuWei", "Btn_Tony");
            Step();
            Ready();
            // M18YuMaoYiFu and M18MaoZi are not given. They are expected from the two uses on
            // Btn_Tony, and both go on Btn_Cross before the radio.
            Use("M18YuMaoYiFu", "Btn_Cross");
            Use("M18MaoZi", "Btn_Cross");
            Step();
            Ready();
            TapLevel("Btn_Rideo");
            AssertWon(17);
        }

        [Fact]
        public void Level18RadioWithThePigeonsStillThereLoses()
        {
            Level<Mission18>(17);
            TapLevel("Btn_Rideo");
            AssertLost(57);
        }

        [Fact]
        public void Level19BatSignalAndBasketballClearTheFansThenRadioWins()
        {
            Level<Mission12>(18);
            // Two given items, each used on its own target with Step and Ready after it; only then
            // is the radio tapped.
            Give("M12BianFu");
            Use("M12BianFu", "Btn_Light");
            Step();
            Ready();
            Give("M12LanQiu");
            Use("M12LanQiu", "Btn_Cxk");
            Step();
            Ready();
            TapLevel("Btn_Rideo");
            AssertWon(18);
        }

        [Fact]
        public void Level19RadioBeforeTheFansLeaveLoses()
        {
            Level<Mission12>(18);
            TapLevel("Btn_Rideo");
            AssertLost(37);
        }

        [Fact]
        public void Level20MedalThenPhoneGetsTheBoysArrestedThenRadioWins()
        {
            Level<Mission13>(19);
            // Btn_Bags is tapped three times. M13JiangPai, used next without a Give, is expected
            // to be in the bag by then.
            TapLevel("Btn_Bags");
            TapLevel("Btn_Bags");
            TapLevel("Btn_Bags");
            Use("M13JiangPai", "Btn_Boy");
            Step();
            Ready();
            Use("M13ShouJi", "Btn_BigMom");
            Step();
            Ready();
            TapLevel("Btn_Rideo");
            AssertWon(19);
        }

        [Fact]
        public void Level20PhoneBeforeTheBoysPoseLoses()
        {
            Level<Mission13>(19);
            // Only two taps on Btn_Bags, and the phone goes on Btn_BigMom straight away without
            // the medal, giving failure 39.
            TapLevel("Btn_Bags");
            TapLevel("Btn_Bags");
            Use("M13ShouJi", "Btn_BigMom");
            AssertLost(39);
        }

        [Fact]
        public void Level20PeelDroppedAfterTheMedalStillLoses()
        {
            Level<Mission13>(19);
            TapLevel("Btn_Bags");
            TapLevel("Btn_Bags");
            TapLevel("Btn_Bags");
            Use("M13XiangJiao", "Btn_BigMom");
            Use("M13JiangPai", "Btn_Boy");
            Step();
            Ready();
            // The peel item is named M13XIangJiaoPi with that capital I. Dropping it on Btn_Ground
            // gives failure 40 even after the medal step.
            Use("M13XIangJiaoPi", "Btn_Ground");
            AssertLost(40);
        }
    }
}
