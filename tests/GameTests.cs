using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SimpleJSON;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Tests
{
    // The game scene (the README's Game section) played through the host's touch lines, on the map "Green Valley".
    public class GameTests
    {
        /// <summary>
        /// Text gives null for an element that is not on screen, and every
        /// "Assert.Null(world.Text(...))" below relies on that.
        /// </summary>
        const string UI = "InGameUIManager/";
        const string Gold = UI + "Gold";
        const string Lives = UI + "LivesPanel/Lives";
        const string Wave = UI + "CurrentWaveInfos/Wave";
        const string Buttons = "GameElementsCanvas/TowersPanel/ScrollView/Content/";
        const string Panel = "GameElementsCanvas/AttributesPanel/";
        const string Warning = "GameElementsCanvas/Warning/WarningText";

        /// <summary>
        /// Waits out the 3-second intro, then plays the first map on Easy, the level select's
        /// default.
        /// </summary>
        static readonly string[] NewGame = { "wait 3", "tap SelectLevel", "wait 2", "tap Play", "wait 2" };

        // A returning player of that rank and gems, with a saved game (as SaveLoad.SaveData writes it) if given.
        static World Returning(int rank, string save = null, int gems = 0, Action more = null)
        {
            // FirstTime 1 makes this a returning player; a fresh World runs the first-run setup
            // instead.
            return new World(w =>
            {
                PlayerPrefs.SetInt("FirstTime", 1);
                PlayerPrefs.SetInt("PLAYERRANK", rank);
                PlayerPrefs.SetInt("GEM", gems);
                // Without a save there is no SaveData key, so the menu shows no Load sign.
                if (save != null)
                {
                    PlayerPrefs.SetString("SaveData", save);
                }
                // Runs after the keys above, so it can add other ranks or experience.
                more?.Invoke();
            });
        }

        // The same player's saved game, loaded from the menu's Load sign.
        static World Loaded(int rank, string save, int gems = 0, Action more = null)
        {
            return Returning(rank, save, gems, more).Play("wait 3", "tap LoadButton", "wait 2");
        }

        /// <summary>
        /// Wave counts the waves already finished and the game goes on at the next: Save(3, ...)
        /// shows wave 4. Map 0 is Green Valley. The towers text is put into the array as given, so
        /// several objects must be joined with commas.
        /// </summary>
        static string Save(int wave, int gold, int life, string towers = "")
        {
            return "{\"Map\":0,\"Gold\":" + gold + ",\"Wave\":" + wave + ",\"Life\":" + life + ",\"Difficulty\":\"EASY\",\"TowerDatas\":[" + towers + "]}";
        }

        static IEnumerable<T> Live<T>() where T : Component
        {
            // Objects without a T are dropped.
            return Engine.LiveObjects().Select(go => go.GetComponent<T>()).Where(c => c != null);
        }

        /// <summary>
        /// Single fails the test when no tower or more than one lies within 0.1 of the point.
        /// </summary>
        static TowerManager TowerAt(float x, float y)
        {
            return Live<TowerManager>().Single(t => Mathf.Abs(t.transform.position.x - x) < 0.1f && Mathf.Abs(t.transform.position.y - y) < 0.1f);
        }

        // Lets the game run until the condition holds, at most that many seconds; whether it held.
        static bool RunUntil(World world, Func<bool> condition, float seconds)
        {
            for (float t = 0f; t < seconds && !condition(); t += 0.25f)
            {
                world.Play("wait 0.25");
            }
            return condition();
        }

        [Fact]
        public void GameStartsWithTheDifficultysLivesPricesAndLocks()
        {
            using World world = new World();
            // Medium, unlike NewGame's Easy.
            world.Play("wait 3", "tap SelectLevel", "wait 2", "tap Medium", "wait 1", "tap Play", "wait 2");
            Assert.Equal("200", world.Text(Gold));
            Assert.Equal("1", world.Text(Wave));
            Assert.Equal("87", world.Text(Buttons + "Tower1/Price"));
            Assert.Equal("187", world.Text(Buttons + "Tower4/Price"));
            Assert.Null(world.Text(Buttons + "Tower1/Lock/Label"));
            Assert.Equal("Locked", world.Text(Buttons + "Tower4/Lock/Label"));
            Assert.True(GameObject.Find("TutorialHand").activeSelf);
            // The lives show from the first Start.
            Assert.Null(world.Text(Lives));
            world.Play("tap StartButton");
            Assert.Equal("150", world.Text(Lives));
        }

        [Fact]
        public void DraggingATowerOntoTheMapBuildsIt()
        {
            using World world = new World();
            world.Play(NewGame);
            // 200 - 130: the archer costs 70 on Easy.
            world.Play("drag Tower1 -4 3", "wait 0.5");
            Assert.Equal("130", world.Text(Gold));
            Assert.NotNull(TowerAt(-4f, 3f).transform.Find("ConstructionArea"));
            Assert.Null(GameObject.Find("TutorialHand"));
            world.Play("tap Tower2", "wait 0.5");
            Assert.Equal("Cannon Tower", world.Text("GameElementsCanvas/InfoPanel/TowerName"));
            // Three ScrollDowns bring the helper's button, Tower12, into view.
            world.Play("tap InfoClose", "wait 0.5", "tap ScrollDown", "tap ScrollDown", "tap ScrollDown");
            Assert.Equal("Helper Tower", world.Text(Buttons + "Tower12/Name"));
        }

        [Fact]
        public void StartSendsTheWaveAndTheNextStartsSevenSecondsAfterItEnds()
        {
            using World world = new World();
            world.Play(NewGame);
            world.Play("tap StartButton", "wait 2");
            Assert.NotEmpty(Live<OpponentManager>());
            // No towers are built, so the gold reaching 400 (200 + the first wave's reward 200)
            // marks the end of the wave.
            Assert.True(RunUntil(world, () => world.Text(Gold) == "400", 60f));
            // RunUntil stops within 0.25 s of the end, so this lands 6.5 to 6.75 s after it, and
            // the next wait 7.5 to 7.75 s.
            world.Play("wait 6.5");
            Assert.Equal("1", world.Text(Wave));
            world.Play("wait 1");
            Assert.Equal("2", world.Text(Wave));
            Assert.NotEmpty(Live<OpponentManager>());
        }

        [Fact]
        public void EachTowerActsAsItsScriptSays()
        {
            // After the first boss the waves are weak again: each damaging tower, alone at the corner beside the
            // helper, kills some; the ice tower, the helper and the farm stay; a Zeus tower far from the roads kills none.
            // The opponents are immune to stun: the whirlwind's hammer hits them all the same.
            using World world = Loaded(5, Save(10, 5000, 1000));
            foreach (GameObject opponent in GameConstants.Instance.tdOpponents.opponents)
            {
                opponent.GetComponent<OpponentManager>().isImmuneToStun = true;
            }
            // Four ScrollDowns reach the helper (Tower12) and the farm (Tower13); the four
            // ScrollUps return to the first buttons.
            world.Play("drag Tower4 -7 -4", "wait 0.5", "drag Tower3 -4 3", "wait 0.5", "tap ScrollDown", "tap ScrollDown", "tap ScrollDown", "tap ScrollDown",
                "drag Tower12 -3 -1", "wait 0.5", "drag Tower13 -8 -3", "wait 0.5", "tap ScrollUp", "tap ScrollUp", "tap ScrollUp", "tap ScrollUp", "tap StartButton");
            // A running slowCoroutine means the opponent is being slowed.
            Assert.True(RunUntil(world, () => Live<OpponentManager>().Any(o => o.slowCoroutine != null), 30f), "the ice tower slowed none");
            Assert.True(RunUntil(world, () => world.Screen().Any(p => p.Key.Contains("Farm") && p.Value == "+ 1"), 30f), "the farm earned nothing");
            // 0 is not a tower: it scrolls two steps to bring the next buttons into view. Tower3
            // is left out because it stays built with the helper and the farm.
            foreach (int button in new[] { 1, 2, 4, 5, 6, 0, 7, 8, 9, 10, 0, 11 })
            {
                if (button == 0)
                {
                    world.Play("tap ScrollDown", "tap ScrollDown");
                    continue;
                }
                world.Play("drag Tower" + button + " -3 0", "wait 1");
                TowerManager tower = TowerAt(-3f, 0f);
                // The helper beside the spot adds 10% rounded up: damage 1 becomes 2, damage 2
                // becomes 3.
                Assert.Equal(Mathf.CeilToInt(GameConstants.Instance.tdTowers.towers[button - 1].towerDamage * 1.1f), tower.towerDamage);
                Assert.True(RunUntil(world, () => tower.kills > 0, 60f), tower.towerType + " killed none");
                // Taps land 0.2 above the tower to open its panel.
                world.Play("tap -3 0.2", "wait 0.5");
                Assert.Equal(tower.kills.ToString(), world.Text(Panel + "Kills"));
                // Selling frees -3 0, so TowerAt finds only the next tower there.
                world.Play("tap Sell", "wait 1");
            }
            // The Tower4 built at -7 -4 in the first drags.
            Assert.Equal(0, TowerAt(-7f, -4f).kills);
        }

        [Fact]
        public void WaveEndPaysRanksUpSavesAndShowsAnAd()
        {
            using World world = Loaded(5, Save(44, 500, 200), 0, () =>
            {
                PlayerPrefs.SetFloat("PLAYEREXP", 639f);
                PlayerPrefs.SetInt("CHAOSEXP", 1);
            });
            // 500 - 100 left: the chaos tower, Tower11, costs 400.
            world.Play("tap ScrollDown", "tap ScrollDown", "tap ScrollDown", "drag Tower11 -3 0", "tap StartButton");
            Assert.Equal("100", world.Text(Gold));
            Assert.True(RunUntil(world, () => world.Logged("CHAOS Tower Rank Up"), 90f));
            Assert.True(world.Logged("Player Rank Up"));
            Assert.True(world.Logged("Interstitial Ad was closed"));
            Assert.Equal("Rank 6", world.Text(UI + "Rank"));
            Assert.Equal(1, PlayerPrefs.GetInt("CHAOSRANK"));
            JSONNode save = JSON.Parse(PlayerPrefs.GetString("SaveData"));
            Assert.Equal(45, save["Wave"].AsInt);
            // 100 after the chaos tower, the 24 kills' incomes (six each of 11, 12, 13, 14: 300) and the reward 244.
            Assert.Equal(644, save["Gold"].AsInt);
            // 639 and the kills' lives pass rank 5's 640: the rank goes up and the experience starts again from 0.
            Assert.Equal(0f, PlayerPrefs.GetFloat("PLAYEREXP"));
        }

        [Fact]
        public void NoAdsBoughtKeepsTheInterstitialAway()
        {
            using World world = Returning(5, Save(44, 500, 200));
            // Only the next purchase is answered as paid, so it must be set just before Noads is
            // tapped.
            world.Play("wait 3", "tap Market", "wait 1");
            UM_InAppPurchaseManager.Client.AnswerNextPurchasePaid();
            world.Play("tap Noads", "tap RestorePurchase", "tap MarketBack", "wait 1", "tap LoadButton", "wait 2", "tap StartButton");
            Assert.Equal(1, PlayerPrefs.GetInt("IsNoAdsPurchased"));
            Assert.True(StanCustomInAppManager.Instance.isNoAdsPurchased);
            // The ad is asked for, but with no ads bought it never shows.
            Assert.True(RunUntil(world, () => world.Logged("Showing Ads"), 120f));
            Assert.False(world.Logged("Interstitial Ad was closed"));
        }

        [Fact]
        public void BossPanelShowsAfterTheTenthWaveAndSendsTheBoss()
        {
            using World world = Loaded(5, Save(9, 500, 200));
            world.Play("tap StartButton");
            // The saved wave 9 makes the tenth wave the one played.
            Assert.True(RunUntil(world, () => world.Text(UI + "BossPanel/Title") == "Boss Level", 90f));
            world.Play("tap BossStart", "wait 1");
            Assert.Null(world.Text(UI + "BossPanel/Title"));
            OpponentManager boss = Live<OpponentManager>().Single(o => o.isBoss);
            Assert.Equal("Boss1(Clone)", boss.name);
            // CalculateLifeIfBoss reads wave 9 (the one before the boss's, up to wave 10): 13 of Opponent9, income 13,
            // 169 in all; 0.55 x 169 = 92.95.
            Assert.Equal(92, boss.currentLife);
        }

        [Fact]
        public void TowerPanelUpgradesAndSellsAndTheHelpersBoostGoesWithIt()
        {
            using World world = Loaded(0, Save(0, 1000, 200), 0, () => PlayerPrefs.SetInt("ARCHERRANK", 1));
            world.Play("drag Tower1 -4 3", "wait 0.5", "tap ScrollDown", "tap ScrollDown", "tap ScrollDown", "drag Tower12 -5 3", "wait 0.5");
            TowerManager archer = TowerAt(-4f, 3f);
            Assert.Equal(2, archer.towerDamage);
            world.Play("tap -4 3.2", "wait 0.5");
            // 1000 - 70 for the archer - 150 for the helper.
            Assert.Equal("780", world.Text(Gold));
            Assert.Equal("Shoots three opponents at once.", world.Text(Panel + "UpgradeInfo"));
            Assert.Equal("60", world.Text(Panel + "PriceElements/UpgradePrice"));
            // Half the archer's 70.
            Assert.Equal("35", world.Text(Panel + "Sell/SellPrice"));
            world.Play("tap Upgrade", "wait 0.5");
            Assert.Equal("720", world.Text(Gold));
            Assert.Equal("More damage, range +10%.", world.Text(Panel + "UpgradeInfo"));
            // Half of 70 + 60, the price of the upgrade.
            Assert.Equal("65", world.Text(Panel + "Sell/SellPrice"));
            Assert.Equal(3, archer.towerDamage);
            world.Play("tap -5 3.2", "wait 0.5", "tap Sell", "wait 0.5");
            // 720 + 75, half the helper's 150.
            Assert.Equal("795", world.Text(Gold));
            // Without the helper the upgraded archer's 3 falls back to 2.
            Assert.Equal(2, archer.towerDamage);
            // The open panel lies over the tower buttons: a touch there does not reach them.
            world.Play("tap -4 3.2", "wait 0.5", "tap Tower12", "wait 0.5");
            Assert.Contains("Tower12 is covered", world.Output);
            Assert.Null(world.Text("GameElementsCanvas/InfoPanel/TowerName"));
            Assert.Null(world.Text(Buttons + "Tower12/Name"));
            world.Play("tap AttributesClose", "wait 0.5");
            Assert.Null(world.Text(Panel + "Kills"));
            Assert.Equal("Helper Tower", world.Text(Buttons + "Tower12/Name"));
        }

        [Fact]
        public void LosingTheLastLifeEndsTheGameAndGemsBuyThemBack()
        {
            // A player who earned gems (set in the PlayerPrefs).
            using World world = Loaded(0, Save(0, 200, 1), 60);
            world.Play("tap StartButton");
            Assert.True(RunUntil(world, () => world.Logged("GameOver"), 60f));
            world.Play("wait 1.5");
            Assert.Equal("0", world.Text(Lives));
            Assert.Equal("Game Over", world.Text(UI + "GameOverPanel/Title"));
            Assert.Equal("60", world.Text(UI + "GameOverPanel/GemBox/GameOverGems"));
            // The save is removed at game over.
            Assert.False(PlayerPrefs.HasKey("SaveData"));
            world.Play("tap GameOverContinue", "wait 1.5");
            Assert.Equal("200", world.Text(Lives));
            // Continue costs 50 gems (60 - 10) and gives 200 lives.
            Assert.Equal(10, PlayerPrefs.GetInt("GEM"));
            Assert.Null(world.Text(UI + "GameOverPanel/Title"));
        }

        [Fact]
        public void FastForwardDoublesTheSpeedAndPauseStopsItWithATip()
        {
            using World world = Loaded(0, Save(0, 200, 200));
            world.Play("tap StartButton", "tap FastForward");
            Assert.Equal(2f, Time.timeScale);
            // Escape pauses as the Pause button does.
            world.Play("key Escape", "wait 1.5");
            Assert.Equal("Paused", world.Text(UI + "PausePanel/Title"));
            Assert.Contains(world.Text(UI + "PausePanel/TipInfo"), GameConstants.Instance.tips.Select(t => t.tipInfo));
            Assert.Equal(0f, Time.timeScale);
            world.Play("tap PauseContinue", "wait 1.5");
            // Continue restores the fast speed, not the normal one.
            Assert.Equal(2f, Time.timeScale);
            Assert.Null(world.Text(UI + "PausePanel/Title"));
            world.Play("tap Pause", "wait 1.5", "tap PauseMainMenu", "wait 3");
            Assert.Equal("Select Level", world.Text("Gate/SelectLevel/Label"));
            // Going back to the menu drops the save.
            Assert.False(PlayerPrefs.HasKey("SaveData"));
        }

        [Fact]
        public void FinishingTheLastEasyWaveGivesTheMapsGems()
        {
            using World world = Loaded(0, Save(48, 500, 200));
            world.Play("tap StartButton");
            Assert.True(RunUntil(world, () => world.Text(UI + "GameCompletedPanel/Title") == "Map Completed", 120f));
            // 100 gems on a player who had none.
            Assert.Equal("100", world.Text(UI + "GameCompletedPanel/GainedGems"));
            Assert.Equal(100, PlayerPrefs.GetInt("GEM"));
            // Continue goes on to wave 50.
            world.Play("tap CompletedContinue", "wait 8");
            Assert.Null(world.Text(UI + "GameCompletedPanel/Title"));
            Assert.Equal("50", world.Text(Wave));
            Assert.NotEmpty(Live<OpponentManager>());
        }

        [Fact]
        public void TheSaveHoldsTheGameAndItsTowers()
        {
            using World world = new World();
            world.Play(NewGame);
            // The first upgrade needs no archer rank, which this new player lacks.
            world.Play("drag Tower1 -4 3", "wait 0.5", "tap -4 3.2", "wait 0.5", "tap Upgrade", "tap StartButton");
            // The save is written when the first wave ends.
            Assert.True(RunUntil(world, () => PlayerPrefs.HasKey("SaveData"), 60f));
            JSONNode save = JSON.Parse(PlayerPrefs.GetString("SaveData"));
            Assert.Equal(world.Text(Gold), save["Gold"].Value);
            Assert.Equal(1, save["Wave"].AsInt);
            Assert.Equal(world.Text(Lives), save["Life"].Value);
            Assert.Equal("EASY", save["Difficulty"].Value);
            Assert.Equal(1, save["TowerDatas"].Count);
            JSONNode archer = save["TowerDatas"][0];
            Assert.Equal("ARCHER", archer["Tower"].Value);
            Assert.Equal(-4f, archer["XPos"].AsFloat, 2);
            Assert.Equal(3f, archer["YPos"].AsFloat, 2);
            Assert.Equal(TowerAt(-4f, 3f).kills, archer["Kill"].AsInt);
            Assert.Equal(1, archer["Upgrade"].AsInt);
        }

        [Fact]
        public void SceneryMovesAndSTakesAScreenshot()
        {
            using World world = Returning(5, Save(0, 1000, 200));
            world.Play("wait 3");
            Transform wheel = GameObject.Find("GateWheel").transform;
            float angle = wheel.eulerAngles.z;
            Vector3 pulse = GameObject.Find("Towers").transform.localScale;
            world.Play("wait 1.3");
            Assert.NotEqual(angle, wheel.eulerAngles.z);
            Assert.NotEqual(pulse, GameObject.Find("Towers").transform.localScale);
            // Only the file the key adds is counted, so shots already in the folder do not matter,
            // and it is deleted afterwards.
            string[] before = Directory.GetFiles(".", "ScreenShot*.png");
            world.Play("key S");
            string shot = Assert.Single(Directory.GetFiles(".", "ScreenShot*.png").Except(before));
            File.Delete(shot);

            // The chain lightning's texture runs through its frames while it shows.
            world.Play("tap LoadButton", "wait 2", "drag Tower6 -3 0", "wait 0.5", "tap StartButton");
            HashSet<Vector2> offsets = new HashSet<Vector2>();
            // At most 1800 steps of 0.01 s, stopping once two offsets are seen.
            for (int frame = 0; frame < 1800 && offsets.Count < 2; frame++)
            {
                world.Play("wait 0.01");
                foreach (AnimatedTexture chain in Live<AnimatedTexture>().Where(a => a.gameObject.activeInHierarchy))
                {
                    offsets.Add(chain.lR.material.GetTextureOffset("_MainTex"));
                }
            }
            Assert.Equal(2, offsets.Count);
            // The pause panel's sparkles go on while the game's time stands still.
            world.Play("tap Pause", "wait 2");
            ParticleSystem sparkles = GameObject.Find("PausePanel/Sparkles").GetComponent<ParticleSystem>();
            float time = sparkles.time;
            world.Play("wait 0.5");
            // The sparkles advance while the time scale is 0.
            Assert.True(sparkles.time > time);
        }

        [Fact]
        public void BuildingAndUpgradingAreRefusedWithoutPlaceRankOrGold()
        {
            using World world = new World();
            world.Play(NewGame);
            // -4 1.5 lies on the road.
            world.Play("drag Tower1 -4 1.5", "wait 1");
            Assert.True(world.Logged("Cant build Tower: Road"));
            // 7 0 lies under the tower buttons.
            world.Play("drag Tower1 7 0", "wait 1");
            Assert.True(world.Logged("Cant build Tower on UI"));
            Assert.Equal("200", world.Text(Gold));
            // The cannon is refused on the archer's spot, and the message names the archer.
            world.Play("drag Tower1 -4 3", "wait 0.5", "drag Tower2 -4 3", "wait 1");
            Assert.True(world.Logged("Cant build Tower: Archer Tower(Clone)"));
            world.Play("drag Tower4 -3 0", "wait 0.5");
            Assert.True(world.Logged("Not Enough Rank: 1"));
            Assert.Equal("Required Rank: 1", world.Text(Warning));
            // The waits let each warning clear before the next.
            world.Play("wait 2", "tap ScrollDown", "tap ScrollDown", "tap ScrollDown", "drag Tower12 -3 0", "wait 0.5");
            // 130 is short of the helper's 150.
            Assert.True(world.Logged("Not enough gold for tower: HELPER"));
            Assert.Equal("Not Enough Gold", world.Text(Warning));
            Assert.Equal("130", world.Text(Gold));
            world.Play("wait 2", "tap -4 3.2", "wait 0.5", "tap Upgrade", "wait 0.5");
            // The first upgrade's 60 from 130.
            Assert.Equal("70", world.Text(Gold));
            Assert.Equal("Rank 1", world.Text(Panel + "RankElements/UpgradeRank"));
            Assert.Equal("Locked", world.Text(Panel + "Upgrade/UpgradeLocked"));
            // The second upgrade needs archer rank 1, so neither the gold nor the upgrade changes.
            world.Play("tap Upgrade", "wait 0.5");
            Assert.Equal("70", world.Text(Gold));
            Assert.Equal(1, TowerAt(-4f, 3f).currentUpgrade);
        }

        [Fact]
        public void ContinueWithoutGemsKeepsTheGameOverTheMarketSellsUnpaidAndHomeReturnsToTheMenu()
        {
            using World world = Loaded(0, Save(0, 200, 1));
            world.Play("tap StartButton");
            Assert.True(RunUntil(world, () => world.Logged("GameOver"), 60f));
            // With no gems, Continue leaves the game over.
            world.Play("wait 1.5", "tap GameOverContinue", "wait 1");
            Assert.Equal("Game Over", world.Text(UI + "GameOverPanel/Title"));
            Assert.Equal("0", world.Text(UI + "GameOverPanel/GemBox/GameOverGems"));
            Assert.Equal("0", world.Text(Lives));
            // No purchase is answered as paid, so none gives anything.
            world.Play("tap GameOverMarket", "wait 1.5", "tap Pack1", "tap Noads", "tap Restore");
            Assert.Equal("$0.99", world.Text(UI + "MarketPanel/Pack1/Price"));
            Assert.Equal("0", world.Text(UI + "MarketPanel/MarketGems"));
            Assert.Equal(0, PlayerPrefs.GetInt("GEM"));
            Assert.Equal(0, PlayerPrefs.GetInt("IsNoAdsPurchased"));
            Assert.False(StanCustomInAppManager.Instance.isNoAdsPurchased);
            world.Play("tap MarketClose", "wait 1.5");
            Assert.Equal("Game Over", world.Text(UI + "GameOverPanel/Title"));
            world.Play("tap GameOverHome", "wait 3");
            Assert.Equal("Select Level", world.Text("Gate/SelectLevel/Label"));
            // The save went with the game over, so there is no Load sign.
            Assert.Null(world.Text("Gate/LoadButton/Label"));
        }

        [Fact]
        public void BossAfterTheTwentiethWaveTakesItsLifeFromThatWavesIncomes()
        {
            using World world = Loaded(5, Save(19, 500, 200));
            world.Play("tap StartButton");
            Assert.True(RunUntil(world, () => world.Text(UI + "BossPanel/Title") == "Boss Level", 120f));
            world.Play("tap BossStart", "wait 1");
            OpponentManager boss = Live<OpponentManager>().Single(o => o.isBoss);
            Assert.Equal("Boss2(Clone)", boss.name);
            // Wave 20's set (the fifth that repeats): six each of Opponent2 to Opponent5, incomes 6 + 7 + 8 + 9 = 30,
            // 180 in all; 0.55 x 180 = 99.
            Assert.Equal(99, boss.currentLife);
        }

        [Fact]
        public void ExtremeModeFollowsTheLastRegularWaveWithStrongerOpponents()
        {
            using World world = Loaded(5, Save(93, 500, 200));
            world.Play("tap StartButton");
            Assert.True(RunUntil(world, () => world.Text(UI + "ExtremeModePanel/Title") == "Extreme Mode", 120f));
            world.Play("tap ExtremeContinue");
            Assert.True(RunUntil(world, () => world.Text(Wave) == "96", 150f));
            world.Play("wait 2");
            Assert.NotEmpty(Live<OpponentManager>());
            foreach (OpponentManager opponent in Live<OpponentManager>())
            {
                float life = GameConstants.Instance.tdOpponents.opponents.Single(o => o.name + "(Clone)" == opponent.name).GetComponent<OpponentManager>().life;
                // Extreme adds 5% rounded up: a life of 30 gets ceil(1.5) = 2 and becomes 32.
                Assert.Equal(life + Mathf.CeilToInt(life * 0.05f), opponent.life);
            }
        }

        [Fact]
        public void LoadRebuildsTheGameAndItsTowersWithTheirUpgrades()
        {
            // Upgrade 2 at -4 3, with 7 kills.
            string archer = "{\"Tower\":\"ARCHER\",\"XPos\":-4,\"YPos\":3,\"ZPos\":-1,\"Kill\":7,\"Bonus\":false,\"Upgrade\":2}";
            using World world = Loaded(2, Save(3, 321, 150, archer), 0, () => PlayerPrefs.SetInt("ARCHERRANK", 2));
            world.Play("wait 1");
            Assert.Equal("321", world.Text(Gold));
            Assert.Equal("4", world.Text(Wave));
            world.Play("tap -4 3.2", "wait 0.5");
            Assert.Equal("7", world.Text(Panel + "Kills"));
            // The panel shows the upgrade after 2.
            Assert.Equal("Shoots twice as fast.", world.Text(Panel + "UpgradeInfo"));
            Assert.Equal("200", world.Text(Panel + "PriceElements/UpgradePrice"));
            // Shoots three opponents, from the upgrades the save holds.
            Assert.Equal(3, TowerAt(-4f, 3f).opponentToShoot);
            world.Play("tap StartButton");
            // The saved 150 lives, not the difficulty's.
            Assert.Equal("150", world.Text(Lives));
        }

        [Fact]
        public void QuickStartBeginsAtWave25WithTheSkippedWavesGold()
        {
            using World world = Returning(15, null, 200);
            world.Play("wait 3", "tap SelectLevel", "wait 2", "tap SelectBonus", "wait 2", "tap QuickStart", "wait 1", "tap OK", "wait 1", "tap Play", "wait 2");
            // Quick start costs all 200 gems.
            Assert.Equal(0, PlayerPrefs.GetInt("GEM"));
            Assert.Equal("25", world.Text(Wave));
            // 200; the incomes of waves 1-24: 985 (waves 1-10, (5 + i)^2), 516 and 600 (the five sets, six of each
            // opponent), 480 (waves 21-24); the rewards 200 + i for i 0-23: 5076; the bosses after waves 10 and 20:
            // 16 + 210 and 23 + 220. 200 + 2581 + 5076 + 469 = 8326.
            Assert.Equal("8326", world.Text(Gold));
        }
    }
}
