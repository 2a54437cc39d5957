/*
 * Checks the game's main menu end to end. Each test builds a fresh World, sometimes writing
 * PlayerPrefs first so the game starts as a returning player, then plays script lines of waits in
 * seconds and taps on named objects, and reads the visible texts by object path. A null text means
 * the object is not on screen, which is how hidden buttons and closed panels are checked. Gems,
 * ranks and mute flags are read back from PlayerPrefs to prove they were stored, not just shown.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MainMenuTests
    {
        /// <summary>
        /// A saved game as JSON, stored under SaveData by the load test, which expects it to open
        /// the Desert Pass map.
        /// </summary>
        const string Save = "{\"Map\":1,\"Gold\":500,\"Wave\":3,\"Life\":120,\"Difficulty\":\"MEDIUM\",\"TowerDatas\":[]}";

        /// <summary>
        /// Sets FirstTime, and the gem and rank values given, before the game starts, so the menu
        /// opens with them already in place.
        /// </summary>
        static World ReturningPlayer(int gems, int rank)
        {
            return new World(w =>
            {
                PlayerPrefs.SetInt("FirstTime", 1);
                PlayerPrefs.SetInt("GEM", gems);
                PlayerPrefs.SetInt("PLAYERRANK", rank);
            });
        }

        /// <summary>
        /// Reads the sprite name on a named object; a missing object or renderer throws here
        /// instead of giving a false result.
        /// </summary>
        static string Sprite(string name)
        {
            return GameObject.Find(name).GetComponent<SpriteRenderer>().sprite.name;
        }

        [Fact]
        public void StartPlaysTheIntroThenShowsTheMenu()
        {
            using World world = new World();
            // One second in, the intro is still up; after three seconds in all it is gone and the
            // menu is live.
            world.Play("wait 1");
            Assert.NotNull(GameObject.Find("IntroImage"));

            world.Play("wait 2");
            Assert.Null(GameObject.Find("IntroImage"));
            Assert.True(GameObject.Find("SoundManager/menuBgMusic").GetComponent<AudioSource>().isPlaying);
            // On a first run there are no gems and no save, so the count reads 0 and the Load
            // button has no label on screen.
            Assert.Equal("Select Level", world.Text("Gate/SelectLevel/Label"));
            Assert.Equal("0", world.Text("MenuCanvas/GemCount"));
            Assert.Null(world.Text("Gate/LoadButton/Label"));
            // A first start logs this line and writes the rank and experience keys, which later
            // tests set by hand instead.
            Assert.True(world.Logged("First Time Variables Setting"));
            Assert.True(PlayerPrefs.HasKey("PLAYERRANK") && PlayerPrefs.HasKey("PLAYEREXP") && PlayerPrefs.HasKey("ARCHERRANK"));
        }

        [Fact]
        public void SelectLevelChangesMapAndDifficulty()
        {
            using World world = new World();
            // Every test waits 3 seconds first to get past the intro. Level select opens on Easy
            // and the first map, so PREV is hidden.
            world.Play("wait 3", "tap SelectLevel", "wait 2");
            Assert.Equal("Easy", world.Text("LevelSelect/DifficultyInfo"));
            Assert.Equal("+ 100", world.Text("LevelSelect/Props/Income"));
            Assert.Equal("Green Valley Map", Sprite("MapImage"));
            Assert.Null(world.Text("LevelSelect/Props/PREV/Label"));

            // NEXT reaches the second and last map, so NEXT is hidden there.
            world.Play("tap NEXT", "wait 1");
            Assert.Equal("+ 150", world.Text("LevelSelect/Props/Income"));
            Assert.Equal("Desert Pass Map", Sprite("MapImage"));
            Assert.Null(world.Text("LevelSelect/Props/NEXT/Label"));

            // Income depends on map and difficulty together: Easy gives 100 on the first map and
            // 150 on the second, Hard gives 200 on the first and 300 on the second.
            world.Play("tap Hard", "wait 1");
            Assert.Equal("Hard", world.Text("LevelSelect/DifficultyInfo"));
            Assert.Equal("+ 300", world.Text("LevelSelect/Props/Income"));

            world.Play("tap PREV", "wait 1");
            Assert.Equal("+ 200", world.Text("LevelSelect/Props/Income"));

            // Going back closes level select, so its income text is gone and the gate buttons show
            // again.
            world.Play("tap BackFromSelectLevel", "wait 2");
            Assert.Null(world.Text("LevelSelect/Props/Income"));
            Assert.Equal("Select Level", world.Text("Gate/SelectLevel/Label"));

            // Left on the last map, the level select opens again on the first with NEXT shown.
            world.Play("tap SelectLevel", "wait 2", "tap NEXT", "wait 1", "tap BackFromSelectLevel", "wait 2", "tap SelectLevel", "wait 2");
            Assert.Equal("+ 100", world.Text("LevelSelect/Props/Income"));
            Assert.Equal(">", world.Text("LevelSelect/Props/NEXT/Label"));
        }

        [Fact]
        public void BonusOkSpendsGemsAndSeatsIt()
        {
            using World world = ReturningPlayer(250, 0);
            // A returning player with 250 gems and rank 0 opens bonus select; the gem count there
            // matches the stored value.
            world.Play("wait 3", "tap SelectLevel", "wait 2", "tap SelectBonus", "wait 2.5");
            Assert.Equal("250", world.Text("BonusSelect/BonusGems"));
            Assert.Equal("Archer Bonus", world.Text("BonusSelect/Bonuses/Archer/Title"));

            // Tapping a bonus the player can afford shows its description and an OK button.
            world.Play("tap Archer", "wait 0.5");
            Assert.Equal("Archer Towers do double damage.", world.Text("BonusSelect/BonusInfo/BonusInfoText"));
            Assert.Equal("OK", world.Text("BonusSelect/BonusInfo/OK"));

            // OK seats the bonus: its title leaves the list and the Archer object ends within 0.01
            // units of Seat1.
            world.Play("tap OK", "wait 0.5");
            Assert.Null(world.Text("BonusSelect/Bonuses/Archer/Title"));
            Assert.True(Vector3.Distance(GameObject.Find("Seat1").transform.position, GameObject.Find("Archer").transform.position) < 0.01f);
            // Archer costs 100 gems, so 250 drops to 150, and the stored GEM value changes at
            // once, not only the label.
            Assert.Equal("150", world.Text("BonusSelect/BonusGems"));
            Assert.Equal(150, PlayerPrefs.GetInt("GEM"));
        }

        [Fact]
        public void BonusesRefusedWhenRankOrGemsTooLow()
        {
            using World world = new World();
            world.Play("wait 3", "tap SelectLevel", "wait 2", "tap SelectBonus", "wait 2.5");
            // A new player has rank 0, while Life needs rank 15.
            Assert.Equal("Rank 15", world.Text("BonusSelect/Bonuses/Life/RankLabel/Rank"));

            // Tapping a bonus above the player's rank opens no description.
            world.Play("tap Life", "wait 0.5");
            Assert.Null(world.Text("BonusSelect/BonusInfo/BonusInfoText"));

            // With 0 gems the Archer bonus is refused with a warning instead of the description.
            world.Play("tap Archer", "wait 0.5");
            Assert.Equal("Not enough mines", world.Text("BonusSelect/MineWarning"));
            Assert.Null(world.Text("BonusSelect/BonusInfo/BonusInfoText"));

            // Three seconds later the warning is gone and the train market is on screen with the
            // player's 0 gems and its first pack.
            world.Play("wait 3");
            Assert.Null(world.Text("BonusSelect/MineWarning"));
            Assert.Equal("0", world.Text("TrainMarket/TrainGems"));
            Assert.Equal("100 Mine", world.Text("TrainMarket/Pack1/Quantity"));
        }

        [Fact]
        public void ThirdBonusRefusedAndSeatedBonusesGiveGemsBack()
        {
            using World world = ReturningPlayer(400, 1);
            // From 400 gems, Archer at 100 and Zeus at 150 are seated, leaving 150.
            world.Play("wait 3", "tap SelectLevel", "wait 2", "tap SelectBonus", "wait 2.5", "tap Archer", "wait 0.5", "tap OK", "wait 0.5", "tap Zeus", "wait 0.5", "tap OK", "wait 0.5");
            Assert.Equal("150", world.Text("BonusSelect/BonusGems"));

            // Two seated bonuses are the limit, so a third tap logs the refusal and opens nothing.
            world.Play("tap Trap", "wait 0.5");
            Assert.True(world.Logged("Max Bonus Reached"));
            Assert.Null(world.Text("BonusSelect/BonusInfo/BonusInfoText"));

            // Tapping a seated bonus unseats it and returns its 100 gems: 150 becomes 250.
            world.Play("tap Archer", "wait 0.5");
            Assert.Equal("250", world.Text("BonusSelect/BonusGems"));

            // Leaving bonus select returns Zeus's 150 too, so both the store and the menu show the
            // starting 400 again, and level select is back.
            world.Play("tap BackFromSelectBonus", "wait 2");
            Assert.Equal(400, PlayerPrefs.GetInt("GEM"));
            Assert.Equal("400", world.Text("MenuCanvas/GemCount"));
            Assert.Equal("+ 100", world.Text("LevelSelect/Props/Income"));
        }

        [Fact]
        public void TowersGalleryBrowsesTowersAndUpgrades()
        {
            using World world = new World(w =>
            {
                PlayerPrefs.SetInt("FirstTime", 1);
                PlayerPrefs.SetInt("PLAYERRANK", 3);
                PlayerPrefs.SetInt("CANNONRANK", 2);
            });
            // The gallery opens on the Archer tower, whose rank was never set and so reads 0.
            world.Play("wait 3", "tap Towers", "wait 2");
            Assert.Equal("Archer Tower", world.Text("TowersFactory/TowerName"));
            Assert.Equal("Rank 0", world.Text("TowersFactory/TowerRank"));
            Assert.Equal("Rank 3", world.Text("TowersFactory/PlayerRank"));
            Assert.Null(world.Text("TowersFactory/TowersPrev/Label"));

            // The next tower, Cannon, shows the CANNONRANK value of 2 set before start, and PREV
            // appears.
            world.Play("tap TowersNext", "wait 1.5");
            Assert.Equal("Cannon Tower", world.Text("TowersFactory/TowerName"));
            Assert.Equal("Rank 2", world.Text("TowersFactory/TowerRank"));
            Assert.Equal("Bigger cannon balls.", world.Text("TowersFactory/UpgradeInfo"));
            Assert.Equal("<", world.Text("TowersFactory/TowersPrev/Label"));

            // Five taps move from the first upgrade to the sixth, the last, where the next button
            // is hidden.
            for (int i = 0; i < 5; i++)
            {
                world.Play("tap TowersNextUpgrade", "wait 1.5");
            }
            Assert.Equal("Upgrade 6", world.Text("TowersFactory/UpgradeName"));
            Assert.Equal("Rank 5", world.Text("TowersFactory/UpgradeRank"));
            Assert.Equal("Mega cannon balls, range +10%.", world.Text("TowersFactory/UpgradeInfo"));
            Assert.Null(world.Text("TowersFactory/TowersNextUpgrade/Label"));

            world.Play("tap TowersBack", "wait 1");
            Assert.Equal("Select Level", world.Text("Gate/SelectLevel/Label"));
        }

        [Fact]
        public void MarketShowsPricesAndOnlyAPaidPackGivesGems()
        {
            using World world = new World();
            // Market prices and pack sizes are shown as plain text.
            world.Play("wait 3", "tap Market", "wait 1");
            Assert.Equal("$0.99", world.Text("MarketScreen/Pack1/Price"));
            Assert.Equal("100 Mine", world.Text("MarketScreen/Pack1/Quantity"));
            Assert.Equal("$1.99", world.Text("MarketScreen/Noads/Price"));

            // Without a paid answer from the purchase client, buying a pack, buying no-ads or
            // restoring changes neither gems nor the no-ads flag.
            world.Play("tap Pack2", "tap Noads", "tap RestorePurchase", "wait 0.5");
            Assert.Equal("0", world.Text("MenuCanvas/GemCount"));
            Assert.Equal(0, PlayerPrefs.GetInt("GEM"));
            Assert.Equal(0, PlayerPrefs.GetInt("IsNoAdsPurchased"));
            Assert.False(StanCustomInAppManager.Instance.isNoAdsPurchased);

            // Only the next purchase is answered as paid, so Pack1 adds its 100 gems to both the
            // label and the store.
            UM_InAppPurchaseManager.Client.AnswerNextPurchasePaid();
            world.Play("tap Pack1", "wait 0.5");
            Assert.Equal("100", world.Text("MenuCanvas/GemCount"));
            Assert.Equal(100, PlayerPrefs.GetInt("GEM"));

            // Back at the gate, the market gem label shows the new 100.
            world.Play("tap MarketBack", "wait 1");
            Assert.Equal("100", world.Text("Gate/MarketGems"));
        }

        [Fact]
        public void SoundAndMusicButtonsMuteAndAreRemembered()
        {
            using World world = new World(w =>
            {
                PlayerPrefs.SetInt("FirstTime", 1);
                PlayerPrefs.SetInt("MusicMuteCondition", 1);
            });
            // A stored music mute of 1 is applied at start: the label shows and the music source
            // is muted.
            world.Play("wait 3");
            AudioSource music = GameObject.Find("SoundManager/menuBgMusic").GetComponent<AudioSource>();
            Assert.Equal("Music off", world.Text("Gate/MusicBox/MusicOff"));
            Assert.True(music.mute);
            Assert.Null(world.Text("Gate/MusicBox/SoundOff"));

            // Each button toggles its flag and stores it: sound goes to 1, music back to 0 and
            // unmutes the source.
            world.Play("tap SoundButton", "wait 0.5", "tap MusicButton", "wait 0.5");
            Assert.Equal("Sound off", world.Text("Gate/MusicBox/SoundOff"));
            Assert.Equal(1, PlayerPrefs.GetInt("SoundMuteCondition"));
            Assert.Null(world.Text("Gate/MusicBox/MusicOff"));
            Assert.Equal(0, PlayerPrefs.GetInt("MusicMuteCondition"));
            Assert.False(music.mute);

            // The in-game UI reads the same stored flags, so its sound and music labels match the
            // menu's.
            world.Play("tap SelectLevel", "wait 2", "tap Play", "wait 2");
            Assert.Equal("Sound off", world.Text("InGameUIManager/Sound/SoundOff"));
            Assert.Null(world.Text("InGameUIManager/Music/MusicOff"));
        }

        [Fact]
        public void PlayOpensTheGameWithTheChosenLevelAndBonus()
        {
            using World world = ReturningPlayer(300, 15);
            // Second map and Medium, then the Life bonus, which rank 15 allows.
            world.Play("wait 3", "tap SelectLevel", "wait 2", "tap NEXT", "wait 1", "tap Medium", "wait 1");
            world.Play("tap SelectBonus", "wait 2.5", "tap Life", "wait 0.5", "tap OK", "wait 0.5", "tap Play", "wait 2", "tap StartButton");
            Assert.NotNull(GameObject.Find("Desert Pass(Clone)"));
            // Medium's 150 lives and the Life bonus's 200.
            Assert.Equal("350", world.Text("InGameUIManager/LivesPanel/Lives"));
            // The Life bonus costs 200, so 300 gems leave 100.
            Assert.Equal(100, PlayerPrefs.GetInt("GEM"));
        }

        [Fact]
        public void LoadOpensTheSavedGame()
        {
            using World world = new World(w =>
            {
                PlayerPrefs.SetInt("FirstTime", 1);
                PlayerPrefs.SetString("SaveData", Save);
            });
            // A stored save makes the Load button show.
            world.Play("wait 3");
            Assert.Equal("Load", world.Text("Gate/LoadButton/Label"));

            // Loading opens the saved map without going through level select.
            world.Play("tap LoadButton", "wait 2");
            Assert.NotNull(GameObject.Find("Desert Pass(Clone)"));
        }

        [Fact]
        public void TurkishMachineShowsTurkishTexts()
        {
            using World world = new World(culture: "tr-TR");
            // With a Turkish machine culture the difficulty names come out in Turkish, in the menu
            // and in the game's pause panel alike.
            world.Play("wait 3", "tap SelectLevel", "wait 2");
            Assert.Equal("Kolay", world.Text("LevelSelect/DifficultyInfo"));

            world.Play("tap Hard", "wait 1");
            Assert.Equal("Zor", world.Text("LevelSelect/DifficultyInfo"));

            world.Play("tap Play", "wait 2", "tap Pause", "wait 0.5");
            Assert.Equal("Duraklatıldı", world.Text("InGameUIManager/PausePanel/Title"));
            Assert.Equal("Ana Menü", world.Text("InGameUIManager/PausePanel/PauseMainMenu/Label"));
        }
    }
}
