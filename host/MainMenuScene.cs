/*
 * Assembles the main menu scene from code in the order Build lists, with most steps wiring their
 * objects into the MainMenuManager that Build creates right after the managers. Managers fills
 * GameConstants, GameManager and ObjectPooler from the shared GameData, and gives SoundManager
 * audio sources and clips by reflecting over its public fields. The world-space screens are placed
 * along the x axis in multiples of Build.ScreenRight: gate at 0, market and bonus screen at twice
 * it, train market at 3.5 times, towers gallery at minus twice. Buttons are signs carrying a
 * MainMenuButtonPressed whose event fields name the action, and Packs serves both the market
 * screen and the train market.
 */
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityStandIn;

namespace Host
{
    // The scene "MainMenu" as the editor holds it: the camera, the event system, the persistent managers (on
    // a reload the copies destroy themselves, as in Unity), the gate with the menu's signs, the level select,
    // the market and the bonus screen to the right, the towers gallery to the left, and the intro video.
    sealed class MainMenuScene
    {
        /// <summary>
        /// The same GameData instance GameHost also passes to GameScene.
        /// </summary>
        readonly GameData data;
        /// <summary>
        /// Created in Build before any step that calls Sign or sets its fields; Sign copies it into
        /// each sign.
        /// </summary>
        MainMenuManager manager;

        public MainMenuScene(GameData data)
        {
            this.data = data;
        }

        /// <summary>
        /// Public and static so GameScene reuses it. Orthographic size 5 makes the view 10 world
        /// units tall, the same height as the sky and gate sprites.
        /// </summary>
        public static void CameraAndEvents()
        {
            GameObject cam = Host.Build.Go("Main Camera", null, new Vector3(0f, 0f, -10f));
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>().orthographicSize = 5f;
            Host.Build.Go("EventSystem", null).AddComponent<EventSystem>();
        }

        /// <summary>
        /// Managers runs before manager exists, and every later step writes into manager or reads
        /// it through Sign, so moving the MainMenuManager line after any of them would leave null
        /// references on the signs.
        /// </summary>
        public void Build()
        {
            CameraAndEvents();
            Managers();
            manager = Host.Build.Go("MainMenuManager", null).AddComponent<MainMenuManager>();
            Scenery();
            Gate();
            LevelSelect();
            Market();
            BonusSelect();
            TowersGallery();
            Intro();
        }

        /// <summary>
        /// Every event defaults to NONE; callers set one of the three, using named arguments for
        /// the market and level events.
        /// </summary>
        MainMenuButtonPressed Sign(string name, Transform parent, Vector3 position, string label, MainMenuButtonEvents menuEvent = MainMenuButtonEvents.NONE, MarketButtonEvents marketEvent = MarketButtonEvents.NONE, SelectLevelButtonEvents levelEvent = SelectLevelButtonEvents.NONE)
        {
            MainMenuButtonPressed sign = Host.Build.Sign(name, parent, position, label).AddComponent<MainMenuButtonPressed>();
            sign.mainMenuManager = manager;
            sign.mainMenuButtonEvent = menuEvent;
            sign.marketButtonEvent = marketEvent;
            sign.selectLevelButtonEvent = levelEvent;
            return sign;
        }

        void Managers()
        {
            GameObject root = Host.Build.Go("Managers", null);
            root.AddComponent<StaticFunctions>();

            // Each GameConstants field takes the matching GameData table.
            GameConstants constants = Host.Build.Go("GameConstants", root.transform).AddComponent<GameConstants>();
            constants.tdRankSystem = data.rankSystem;
            constants.tdOpponents = data.opponents;
            constants.tdBosses = data.bosses;
            constants.tdTowers = data.towers;
            constants.tdMapElements = data.maps;
            constants.tips = data.tips;

            Host.Build.Go("GameManager", root.transform).AddComponent<GameManager>().currentLevelElements = data.levels;

            SoundManager sound = Host.Build.Go("SoundManager", root.transform).AddComponent<SoundManager>();
            // Reflects over SoundManager's public instance fields: each AudioSource field gets a
            // child object named after the field with an AudioSource, a clip and a loop flag, and
            // the source is written back into the field. Fields of other types are left alone.
            foreach (FieldInfo field in typeof(SoundManager).GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (field.FieldType == typeof(AudioSource))
                {
                    AudioSource source = Host.Build.Go(field.Name, sound.transform).AddComponent<AudioSource>();
                    // Case-sensitive suffix test: a field whose name ends in Music gets a looping
                    // clip with 60 passed as the second argument, any other a non-looping one with
                    // 1.
                    bool music = field.Name.EndsWith("Music");
                    source.clip = Engine.NewAudioClip(field.Name, music ? 60f : 1f);
                    source.loop = music;
                    field.SetValue(sound, source);
                }
                else if (field.FieldType == typeof(AudioClip[]))
                {
                    // Each AudioClip[] field gets exactly two clips, named after the field with 1
                    // and 2 appended and built with 2 and 3 as the second argument.
                    field.SetValue(sound, new[] { Engine.NewAudioClip(field.Name + "1", 2f), Engine.NewAudioClip(field.Name + "2", 3f) });
                }
            }

            Host.Build.Go("BonusManager", root.transform).AddComponent<BonusManager>();

            ObjectPooler pooler = Host.Build.Go("ObjectPooler", root.transform).AddComponent<ObjectPooler>();
            // The pooler gets a fresh list of fresh items; each copy holds the same prefab
            // reference, amount and expand flag as its data entry, so adding to or replacing items
            // in one list leaves the other as it was.
            pooler.itemsToPool = new List<ObjectPooler.ObjectPoolItem>();
            foreach (ObjectPooler.ObjectPoolItem item in data.poolItems)
            {
                pooler.itemsToPool.Add(new ObjectPooler.ObjectPoolItem { objectToPool = item.objectToPool, amountToPool = item.amountToPool, shouldExpand = item.shouldExpand });
            }

            Host.Build.Go("SaveLoad", root.transform).AddComponent<SaveLoad>();
            Host.Build.Go("StanCustomInAppManager", root.transform).AddComponent<StanCustomInAppManager>();
            Host.Build.Go("CustomAdsManager", root.transform).AddComponent<CustomAdsManager>();
            Host.Build.Go("LanguageLocalization", root.transform).AddComponent<LanguageLocalization>();
        }

        void Scenery()
        {
            // Parallax root at z 5, behind the gate at -1 and the pillars at -2.
            GameObject parallaxGo = Host.Build.Go("Parallax", null, new Vector3(0f, 0f, 5f));
            ParallaxMovement parallax = parallaxGo.AddComponent<ParallaxMovement>();
            // The sky is twice ScreenRight wide and 10 high, the full height of the size-5 camera
            // view.
            SpriteRenderer sky = Host.Build.Sprite("Sky", parallaxGo.transform, Vector3.zero, Host.Build.ScreenRight * 2f, 10f);
            // The collider only records the sky's size; it is disabled so it takes no part in
            // collisions.
            BoxCollider2D skySize = sky.gameObject.AddComponent<BoxCollider2D>();
            skySize.size = new Vector2(Host.Build.ScreenRight * 2f, 10f);
            skySize.enabled = false;
            parallax.referenceBg = sky.gameObject;
            // Layer offsets under the root at z 5 give world z 4.9, 4.8 and 4.7, so distance 5
            // sits furthest from the camera and distance 3 nearest.
            parallax.distance5Elements = Host.Build.Sprite("Mountains", parallaxGo.transform, new Vector3(0f, 0f, -0.1f), 60f, 4f).gameObject;
            parallax.distance4Elements = Host.Build.Sprite("Hills", parallaxGo.transform, new Vector3(0f, 0f, -0.2f), 60f, 3f).gameObject;
            parallax.distance3Elements = Host.Build.Sprite("Trees", parallaxGo.transform, new Vector3(0f, 0f, -0.3f), 60f, 2f).gameObject;
            manager.parallaxMovement = parallax;
            // The clouds sit outside the parallax root at z 4 and carry their own MainMenuBgMoves.
            Host.Build.Sprite("Clouds", null, new Vector3(0f, 4f, 4f), 60f, 2f).gameObject.AddComponent<MainMenuBgMoves>();

            GameObject fogsGo = Host.Build.Go("Fogs", null, new Vector3(0f, 0f, 3f));
            MainMenuFogs fogs = fogsGo.AddComponent<MainMenuFogs>();
            fogs.fogsParent = fogsGo.transform;
            fogs.fogsToInstantiate = data.fogs;
            fogs.currentFogs = new List<GameObject>();
            // Four fog sprites step 6 units right from x -9 and alternate in height: (-9, -3),
            // (-3, 0), (3, -3), (9, 0).
            for (int i = 0; i < 4; i++)
            {
                fogs.currentFogs.Add(Host.Build.Sprite("Fog" + (i + 1), fogsGo.transform, new Vector3(i * 6f - 9f, -3f + (i % 2) * 3f, 0f), 12f, 3f).gameObject);
            }

            GameObject pillars = Host.Build.Go("Pillars", null, new Vector3(0f, 0f, -2f));
            // Both pillars, 7.5 units either side of centre at z -2, are handed to the manager in
            // gOsToScale.
            manager.gOsToScale = new List<GameObject>
            {
                Host.Build.Sprite("LeftPillar", pillars.transform, new Vector3(-7.5f, 0f, 0f), 2f, 10f).gameObject,
                Host.Build.Sprite("RightPillar", pillars.transform, new Vector3(7.5f, 0f, 0f), 2f, 10f).gameObject,
            };
            manager.cameraZoomGO = Host.Build.Go("CameraZoom", null);
        }

        void Gate()
        {
            // The gate fills the view like the sky, at z -1; every sign on it uses local z -0.1 so
            // it lies in front of the gate sprite.
            SpriteRenderer gate = Host.Build.Sprite("Gate", null, new Vector3(0f, 0f, -1f), Host.Build.ScreenRight * 2f, 10f);
            manager.gate = gate;
            Transform t = gate.transform;
            Sign("SelectLevel", t, new Vector3(0f, -0.8f, -0.1f), "Select Level", MainMenuButtonEvents.SelectLevel).gameObject.AddComponent<ButtonScale>();
            manager.playButtonWheel = Host.Build.Sprite("PlayWheel", t, new Vector3(0f, 0.6f, -0.1f), 1.2f, 1.2f).gameObject;
            Sign("Towers", t, new Vector3(-5.5f, -2.5f, -0.1f), "Towers", MainMenuButtonEvents.Towers).gameObject.AddComponent<PompingScale>();
            GameObject market = Sign("Market", t, new Vector3(5.5f, -2.5f, -0.1f), "Market", MainMenuButtonEvents.Market).gameObject;
            manager.marketButton = market;
            manager.marketCurrentGemText = Host.Build.Label("MarketGems", t, new Vector3(5.5f, -3.5f, -0.1f), "");
            GameObject shopGuy = Host.Build.Sprite("ShopGuy", t, new Vector3(7.3f, -2.5f, -0.1f), 1f, 1.5f).gameObject;
            shopGuy.AddComponent<ShopGuy>().eyes = Host.Build.Sprite("Eyes", shopGuy.transform, new Vector3(0f, 0.4f, -0.01f), 0.5f, 0.2f).gameObject;
            manager.loadButton = Sign("LoadButton", t, new Vector3(0f, -3.5f, -0.1f), "Load", MainMenuButtonEvents.LoadButton).gameObject;
            Host.Build.Sprite("GateWheel", t, new Vector3(0f, 3.5f, -0.1f), 2f, 2f).gameObject.AddComponent<RotateObject>();

            // The music box hangs off the gate's upper left; its sound and music signs sit 1 unit
            // either side of it, each with a wheel and an off label beneath.
            MusicBox box = Host.Build.Go("MusicBox", t, new Vector3(-6.5f, 3.8f, -0.1f)).AddComponent<MusicBox>();
            Transform b = box.transform;
            // These two signs are not stored; only their wheels, off labels, needle and box wheels
            // reach MusicBox.
            Sign("SoundButton", b, new Vector3(-1f, 0f, 0f), "Sound", MainMenuButtonEvents.SoundButton);
            Sign("MusicButton", b, new Vector3(1f, 0f, 0f), "Music", MainMenuButtonEvents.MusicButton);
            box.soundButtonWheel = Host.Build.Sprite("SoundWheel", b, new Vector3(-1f, -0.7f, 0f), 0.4f, 0.4f).gameObject;
            box.musicButtonWheel = Host.Build.Sprite("MusicWheel", b, new Vector3(1f, -0.7f, 0f), 0.4f, 0.4f).gameObject;
            box.soundButtonOff = Host.Build.Label("SoundOff", b, new Vector3(-1f, -0.4f, 0f), "Sound off").gameObject;
            box.musicButtonOff = Host.Build.Label("MusicOff", b, new Vector3(1f, -0.4f, 0f), "Music off").gameObject;
            box.musicNeedle = Host.Build.Sprite("Needle", b, new Vector3(0f, -0.7f, 0f), 0.1f, 0.5f).gameObject;
            box.wheel1 = Host.Build.Sprite("BoxWheel1", b, new Vector3(-0.3f, -1f, 0f), 0.3f, 0.3f).gameObject;
            box.wheel2 = Host.Build.Sprite("BoxWheel2", b, new Vector3(0.3f, -1f, 0f), 0.3f, 0.3f).gameObject;
            manager.musicBox = box;
        }

        void LevelSelect()
        {
            // Level select at z -0.5, in front of the gate.
            GameObject go = Host.Build.Go("LevelSelect", null, new Vector3(0f, 0f, -0.5f));
            LevelSelectManager level = go.AddComponent<LevelSelectManager>();
            level.mainMenuManager = manager;
            level.animator = Host.Build.Animator(go, ("Idle", 0f), ("LevelScreen", 0.5f), ("LevelScreenReverse", 0.5f));
            Transform t = go.transform;
            // The boards hang from the top corners; LevelSelectManager swings them up off the screen and down.
            level.rightSideTablelas = Host.Build.Go("RightBoards", t, new Vector3(Host.Build.ScreenRight, 5f, 0f));
            level.leftSideTablelas = Host.Build.Go("LeftBoards", t, new Vector3(-Host.Build.ScreenRight, 5f, 0f));
            // With the boards at y 5, local y -7.6 and -6.3 put Play at world y -2.6 and Bonuses
            // at -1.3; both boards use local x 3.9, so Back on the left ends at x 3.9 -
            // ScreenRight.
            Sign("Play", level.rightSideTablelas.transform, new Vector3(3.9f, -7.6f, -0.1f), "Play", MainMenuButtonEvents.Play);
            Sign("SelectBonus", level.rightSideTablelas.transform, new Vector3(3.9f, -6.3f, -0.1f), "Bonuses", MainMenuButtonEvents.SelectBonus);
            Sign("BackFromSelectLevel", level.leftSideTablelas.transform, new Vector3(3.9f, -7.6f, -0.1f), "Back", MainMenuButtonEvents.BackFromSelectLevel);
            level.difficultyInfoText = Host.Build.Go("DifficultyInfo", t, new Vector3(0f, 2.9f, 0f)).AddComponent<TextMeshPro>();

            // names and events are parallel: rock i gets names[i] and events[i].
            string[] names = { "Easy", "Medium", "Hard" };
            SelectLevelButtonEvents[] events = { SelectLevelButtonEvents.EASY, SelectLevelButtonEvents.MEDIUM, SelectLevelButtonEvents.HARD };
            level.rockAnims = new Animator[3];
            for (int i = 0; i < 3; i++)
            {
                // Rocks at x -2.5, 0 and 2.5 along y -2.6.
                GameObject rock = Host.Build.Sprite("Rock" + (i + 1), t, new Vector3(-2.5f + i * 2.5f, -2.6f, 0f), 2f, 1f).gameObject;
                level.rockAnims[i] = Host.Build.Animator(rock, ("Idle", 0f), ("SelectLevelRock" + (i + 1), 0.3f), ("Reverse", 0.3f));
                GameObject difficulty = Host.Build.Go(names[i], rock.transform, new Vector3(0f, 0f, -0.1f));
                TextMesh text = difficulty.AddComponent<TextMesh>();
                text.text = names[i];
                // Each difficulty starts with alpha 0, zero scale and a disabled 16 by 8 collider,
                // so it is neither visible nor clickable until all three are changed.
                text.color = new Color(255, 255, 255, 0);
                BoxCollider2D col = difficulty.AddComponent<BoxCollider2D>();
                col.size = new Vector2(16f, 8f);
                col.enabled = false;
                difficulty.transform.localScale = Vector3.zero;
                // Built by hand rather than through Sign because the object is a TextMesh child of
                // the rock; only the level event is set, the other two keep their default.
                MainMenuButtonPressed sign = difficulty.AddComponent<MainMenuButtonPressed>();
                sign.mainMenuManager = manager;
                sign.selectLevelButtonEvent = events[i];
            }

            // Props starts inactive; the map image, income, arrows and gem panel all live under
            // it.
            level.props = Host.Build.Go("Props", t);
            level.props.SetActive(false);
            Transform p = level.props.transform;
            level.mapImage = Host.Build.Sprite("MapImage", p, new Vector3(0f, 0.6f, 0f), 6f, 3.4f);
            level.incomeText = Host.Build.Label("Income", p, new Vector3(0f, -1.5f, -0.1f), "");
            level.prevButton = Sign("PREV", p, new Vector3(-4f, 0.6f, -0.1f), "<", levelEvent: SelectLevelButtonEvents.PREV).gameObject;
            level.nextButton = Sign("NEXT", p, new Vector3(4f, 0.6f, -0.1f), ">", levelEvent: SelectLevelButtonEvents.NEXT).gameObject;
            level.currentGemPanel = Host.Build.Sprite("GemPanel", p, new Vector3(4.8f, 2.8f, -0.1f), 1.5f, 0.8f).gameObject;
            manager.levelSelectScreen = level;
        }

        /// <summary>
        /// Shared by the market screen and the train market. Both get four pack signs at x -4.8,
        /// -1.6, 1.6 and 4.8 on row y; only when train is false are No Ads and Restore added at y
        /// -4.4.
        /// </summary>
        MarketElementSetter Packs(Transform parent, float y, bool train)
        {
            // The setter goes on parent, and only its world-space GO fields are filled here; isUI
            // is left unset.
            MarketElementSetter setter = parent.gameObject.AddComponent<MarketElementSetter>();
            TextMesh[] prices = new TextMesh[4];
            TextMesh[] quantities = new TextMesh[4];
            MarketButtonEvents[] events = { MarketButtonEvents.Pack1, MarketButtonEvents.Pack2, MarketButtonEvents.Pack3, MarketButtonEvents.Pack4 };
            for (int i = 0; i < 4; i++)
            {
                // Packs get no sign label; their price and quantity labels sit half a unit below
                // and above the sign's centre.
                Transform pack = Sign("Pack" + (i + 1), parent, new Vector3(-4.8f + i * 3.2f, y, -0.1f), null, marketEvent: events[i]).transform;
                prices[i] = Host.Build.Label("Price", pack, new Vector3(0f, -0.5f, -0.01f), "");
                quantities[i] = Host.Build.Label("Quantity", pack, new Vector3(0f, 0.5f, -0.01f), "");
            }
            setter.pack1PriceGO = prices[0];
            setter.pack2PriceGO = prices[1];
            setter.pack3PriceGO = prices[2];
            setter.pack4PriceGO = prices[3];
            setter.pack1QuantityGO = quantities[0];
            setter.pack2QuantityGO = quantities[1];
            setter.pack3QuantityGO = quantities[2];
            setter.pack4QuantityGO = quantities[3];
            if (!train)
            {
                GameObject noads = Sign("Noads", parent, new Vector3(-3f, -4.4f, -0.1f), "No Ads", marketEvent: MarketButtonEvents.Noads).gameObject;
                setter.noadsPriceGO = Host.Build.Label("Price", noads.transform, new Vector3(0f, 0.5f, -0.01f), "");
                setter.noadsButton = noads;
                // Restore is not stored anywhere; its sign carries only the RestorePurchase event.
                Sign("RestorePurchase", parent, new Vector3(0f, -4.4f, -0.1f), "Restore", marketEvent: MarketButtonEvents.RestorePurchase);
            }
            return setter;
        }

        void Market()
        {
            // Market screen at twice ScreenRight, the same x as the bonus screen.
            GameObject go = Host.Build.Go("MarketScreen", null, new Vector3(Host.Build.ScreenRight * 2f, 0f, -0.5f));
            // Outside the part of the screen that the zoomed camera shows the bonus screen in.
            manager.mainMarket = Packs(go.transform, 4.2f, false);
            // Back sign in the screen's lower-right area sends MarketBack.
            Sign("MarketBack", go.transform, new Vector3(6.5f, -4.4f, -0.1f), "Back", MainMenuButtonEvents.MarketBack);
        }

        void BonusSelect()
        {
            // Same x as the market screen but at z -0.6, slightly in front of it; this whole
            // screen is deactivated at the end of the method.
            GameObject go = Host.Build.Go("BonusSelect", null, new Vector3(Host.Build.ScreenRight * 2f, 0f, -0.6f));
            BonusSeletManager bonus = go.AddComponent<BonusSeletManager>();
            bonus.animator = Host.Build.Animator(go, ("Idle", 0f), ("SelectBonus", 0.5f), ("SelectBonusReverse", 0.5f));
            Transform t = go.transform;
            bonus.mineWarning = Host.Build.Label("MineWarning", t, new Vector3(-3.5f, -0.6f, -0.1f), "Not enough mines").gameObject;
            bonus.currentGemText = Host.Build.Label("BonusGems", t, new Vector3(-5.5f, -0.6f, -0.1f), "");
            // Hide position at local y -8, below the view's lower edge at y -5, since the camera
            // is at y 0 with size 5.
            bonus.bonusHidePos = Host.Build.Go("HidePos", t, new Vector3(0f, -8f, 0f)).transform;
            // The two positions in selectedBonusPos, 1.5 units either side of centre.
            bonus.selectedBonusPos = new[]
            {
                Host.Build.Go("Seat1", t, new Vector3(-1.5f, -0.6f, 0f)).transform,
                Host.Build.Go("Seat2", t, new Vector3(1.5f, -0.6f, 0f)).transform,
            };

            bonus.selectBonusInfoPanel = Host.Build.Go("BonusInfo", t, new Vector3(4.5f, -0.6f, -0.2f));
            Transform info = bonus.selectBonusInfoPanel.transform;
            bonus.selectedBonusRenderer = Host.Build.Sprite("BonusImage", info, new Vector3(-1f, 0.4f, 0f), 0.8f, 0.8f);
            bonus.selectedBonusInfoText = Host.Build.Go("BonusInfoText", info, new Vector3(0.8f, 0.4f, 0f)).AddComponent<TextMeshPro>();
            // OK is assembled by hand so its TextMesh can be stored as confirmText; its 1.2 by 0.6
            // collider matches the size given to the Cancel sign.
            GameObject ok = Host.Build.Go("OK", info, new Vector3(-0.7f, -0.6f, 0f));
            bonus.confirmText = ok.AddComponent<TextMesh>();
            ok.AddComponent<BoxCollider2D>().size = new Vector2(1.2f, 0.6f);
            SelectBonusButtons confirm = ok.AddComponent<SelectBonusButtons>();
            confirm.bonusSelectManager = bonus;
            confirm.currEvent = SelectBonusButtons.ConfirmationButton.CONFIRMPURCHASE;
            SelectBonusButtons cancel = Host.Build.Sign("Cancel", info, new Vector3(0.9f, -0.6f, 0f), "Cancel", 1.2f, 0.6f).AddComponent<SelectBonusButtons>();
            cancel.bonusSelectManager = bonus;
            cancel.currEvent = SelectBonusButtons.ConfirmationButton.CANCELPURCHASE;
            // GoToMarket sits on the screen itself, not on the info panel, and uses the MARKET
            // event.
            SelectBonusButtons toMarket = Host.Build.Sign("GoToMarket", t, new Vector3(-2f, -3.1f, -0.1f), "Get Mines").AddComponent<SelectBonusButtons>();
            toMarket.bonusSelectManager = bonus;
            toMarket.currEvent = SelectBonusButtons.ConfirmationButton.MARKET;
            Sign("BackFromSelectBonus", t, new Vector3(-5f, -3.1f, -0.1f), "Back", MainMenuButtonEvents.BackFromSelectBonus);
            // This Play sign sends the same Play event as the one on the level select boards.
            Sign("Play", t, new Vector3(5f, -3.1f, -0.1f), "Play", MainMenuButtonEvents.Play);

            // Each tuple in the table below holds the bonus, its price and its info text; the
            // array's order sets each bonus's grid slot.
            bonus.bonuses = Host.Build.Go("Bonuses", t).transform;
            (Bonus bonus, int price, string info)[] all =
            {
                (Bonus.Archer, 100, "Archer Towers do double damage."),
                (Bonus.Cannon, 100, "Cannon Towers do double damage."),
                (Bonus.Boomerang, 150, "Boomerang Towers do double damage."),
                (Bonus.Lightning, 150, "Lightning Towers do double damage."),
                (Bonus.Zeus, 150, "Zeus Towers do double damage."),
                (Bonus.Zeppelin, 200, "Zeppelin Towers do double damage."),
                (Bonus.Trap, 150, "Trap Towers do double damage."),
                (Bonus.Whirlwind, 200, "Whirlwind Towers do double damage."),
                (Bonus.Life, 200, "200 more lives."),
                (Bonus.MegaLife, 300, "400 more lives."),
                (Bonus.QuickStart, 200, "Start at wave 25 with its gold."),
                (Bonus.MegaQuickStart, 300, "Start at wave 50 with its gold."),
            };
            for (int i = 0; i < all.Length; i++)
            {
                // Six per row: x = -5 + (i % 6) * 2 gives -5, -3, -1, 1, 3, 5; entries 0 to 5 sit
                // at y 2.8 and all later ones at 1.2, so i = 7 lands at (-3, 1.2). A thirteenth
                // entry would share the spot of i = 6.
                Vector3 place = new Vector3(-5f + (i % 6) * 2f, i < 6 ? 2.8f : 1.2f, -0.1f);
                // The object name is the enum name, for example Archer.
                GameObject b = Host.Build.Sign(all[i].bonus.ToString(), bonus.bonuses, place, null, 1f, 1f);
                Host.Build.Go("Effect", b.transform).AddComponent<ParticleSystem>();
                SingleBonusButton single = b.AddComponent<SingleBonusButton>();
                single.bonus = all[i].bonus;
                single.bonusSelectManager = bonus;
                // Expects the object from Build.Sign to carry a SpriteRenderer; GetComponent
                // returns null otherwise.
                single.currentRenderer = b.GetComponent<SpriteRenderer>();
                single.price = all[i].price;
                // The title is the enum name plus the word Bonus, for example Archer Bonus, and
                // the same string is shown on the Title label.
                single.BonusTitle = all[i].bonus + " Bonus";
                single.BonusInfo = all[i].info;
                single.infoLabel = Host.Build.Label("Title", b.transform, new Vector3(0f, 0.6f, -0.01f), single.BonusTitle).gameObject;
                // Price and rank labels share one spot under the bonus, each inside its own holder
                // object stored on the button.
                single.priceLabel = Host.Build.Go("PriceLabel", b.transform, new Vector3(0f, -0.6f, -0.01f));
                Host.Build.Label("Price", single.priceLabel.transform, Vector3.zero, "");
                single.rankLabel = Host.Build.Go("RankLabel", b.transform, new Vector3(0f, -0.6f, -0.01f));
                Host.Build.Label("Rank", single.rankLabel.transform, Vector3.zero, "");
            }

            // The train market sits further right, at 3.5 times ScreenRight, y -1 and z -0.8.
            GameObject trainGo = Host.Build.Go("TrainMarket", null, new Vector3(Host.Build.ScreenRight * 3.5f, -1f, -0.8f));
            DynamicMarketManager train = trainGo.AddComponent<DynamicMarketManager>();
            Transform tr = trainGo.transform;
            // Packs in train mode makes only the four packs; the returned setter is not kept but
            // stays on the train object.
            Packs(tr, 0f, true);
            SelectBonusButtons back = Host.Build.Sign("TrainMarketBack", tr, new Vector3(5.2f, -1.5f, -0.1f), "Back").AddComponent<SelectBonusButtons>();
            back.bonusSelectManager = bonus;
            back.currEvent = SelectBonusButtons.ConfirmationButton.MARKETBACK;
            train.currentGem = Host.Build.Label("TrainGems", tr, new Vector3(-5.5f, 1.2f, -0.1f), "");
            train.wheelsSupport = Host.Build.Sprite("WheelsSupport", tr, new Vector3(0f, -1.2f, 0f), 14f, 0.3f).gameObject;
            // Four wheel pairs at x -4 and 4, stepping down from y -1.6 to -2.2.
            train.mainWheels = Wheels("MainWheel", tr, -1.6f, 2);
            train.middleWheels = Wheels("MiddleWheel", tr, -1.8f, 2);
            train.backWheels = Wheels("BackWheel", tr, -2f, 2);
            train.frontWheels = Wheels("FrontWheel", tr, -2.2f, 2);
            bonus.dynamicMarketManager = train;
            // Both the train and the bonus screen start inactive; the manager is handed the bonus
            // screen before it is hidden.
            trainGo.SetActive(false);
            manager.bonusSelectScreen = bonus;
            go.SetActive(false);
        }

        /// <summary>
        /// Lays count sprites at x = -4 + i * 8 with fixed spacing: a count of 2 gives -4 and 4, 3
        /// adds 12, 4 adds 20. Names are name1, name2 and so on.
        /// </summary>
        static GameObject[] Wheels(string name, Transform parent, float y, int count)
        {
            GameObject[] wheels = new GameObject[count];
            for (int i = 0; i < count; i++)
            {
                wheels[i] = Host.Build.Sprite(name + (i + 1), parent, new Vector3(-4f + i * 8f, y, 0f), 0.6f, 0.6f).gameObject;
            }
            return wheels;
        }

        void TowersGallery()
        {
            // The gallery sits at minus twice ScreenRight, mirroring the market screen on the
            // left.
            GameObject go = Host.Build.Go("TowersFactory", null, new Vector3(-Host.Build.ScreenRight * 2f, 0f, -0.5f));
            MainMenuTowersFactory factory = go.AddComponent<MainMenuTowersFactory>();
            factory.mainMenuManager = manager;
            Transform t = go.transform;
            factory.currentTowerNameText = Host.Build.Label("TowerName", t, new Vector3(0f, 3.6f, -0.1f), "");
            factory.currentTowerRankText = Host.Build.Label("TowerRank", t, new Vector3(0f, 2.9f, -0.1f), "");
            factory.towerRankBar = Host.Build.Sprite("TowerRankBar", t, new Vector3(0f, 2.4f, -0.1f), 2f, 0.2f).gameObject;
            // The tower image is a child of TowerSpring, so moving the spring moves the image.
            factory.towerSpring = Host.Build.Go("TowerSpring", t, new Vector3(0f, 0.5f, 0f));
            factory.currentTowerImage = Host.Build.Sprite("TowerImage", factory.towerSpring.transform, new Vector3(0f, 0f, -0.1f), 1.8f, 2.4f);
            // A one-element array holding the hammer sprite, which is a child of the tower image.
            factory.secondaryImage = new[]
            {
                Host.Build.Sprite("HammerImage", factory.currentTowerImage.transform, new Vector3(0f, 0.8f, -0.01f), 0.6f, 0.6f).gameObject,
            };
            factory.currentUpgradeImage = Host.Build.Sprite("UpgradeImage", t, new Vector3(4.6f, -1f, -0.1f), 1.4f, 1.4f);
            factory.currentTowerUpgradeNameText = Host.Build.Label("UpgradeName", t, new Vector3(4.6f, 2.2f, -0.1f), "");
            factory.currentTowerUpgradeRankText = Host.Build.Label("UpgradeRank", t, new Vector3(4.6f, 1.5f, -0.1f), "");
            factory.currentTowerUpgradeInfoText = Host.Build.Go("UpgradeInfo", t, new Vector3(4.6f, 0.6f, -0.1f)).AddComponent<TextMeshPro>();
            factory.playerRankText = Host.Build.Label("PlayerRank", t, new Vector3(-6f, 3.8f, -0.1f), "");
            factory.playerRankBar = Host.Build.Sprite("PlayerRankBar", t, new Vector3(-6f, 3.2f, -0.1f), 2f, 0.2f).gameObject;
            // Wheels returns arrays, which are copied into new lists: three tower wheels at y -1.6
            // and four upgrade wheels at y -3.6.
            factory.towerChangeWheels = new List<GameObject>(Wheels("TowerWheel", t, -1.6f, 3));
            factory.updateChangeWheels = new List<GameObject>(Wheels("UpgradeWheel", t, -3.6f, 4));
            factory.singleWheel = Host.Build.Sprite("SingleWheel", t, new Vector3(-7f, 0f, 0f), 1f, 1f).gameObject;
            factory.lamp = Host.Build.Sprite("Lamp", t, new Vector3(0f, 4.6f, 0f), 0.5f, 0.8f).gameObject;
            factory.arm1 = Host.Build.Sprite("Arm1", t, new Vector3(-6f, 2f, 0f), 0.3f, 1.2f).gameObject;
            // Arm2 is a child of Arm1 and follows it.
            factory.arm2 = Host.Build.Sprite("Arm2", factory.arm1.transform, new Vector3(0f, 0.8f, 0f), 0.3f, 1.2f).gameObject;
            factory.playerArm = Host.Build.Sprite("PlayerArm", t, new Vector3(-4.5f, 1f, 0f), 0.3f, 1.2f).gameObject;
            factory.playerRankWheel = Host.Build.Sprite("PlayerRankWheel", t, new Vector3(-7.5f, 3.5f, 0f), 0.6f, 0.6f).gameObject;
            // The four arrow signs are stored on the main menu manager, not on the factory.
            manager.prevTowerButton = Sign("TowersPrev", t, new Vector3(-1.5f, -2.5f, -0.1f), "<", MainMenuButtonEvents.TowersPrev).gameObject;
            manager.nextTowerButton = Sign("TowersNext", t, new Vector3(1.5f, -2.5f, -0.1f), ">", MainMenuButtonEvents.TowersNext).gameObject;
            manager.prevTowerUpgradeButton = Sign("TowersPrevUpgrade", t, new Vector3(3.4f, -2.5f, -0.1f), "<", MainMenuButtonEvents.TowersPrevUpgrade).gameObject;
            manager.nextTowerUpgradeButton = Sign("TowersNextUpgrade", t, new Vector3(5.8f, -2.5f, -0.1f), ">", MainMenuButtonEvents.TowersNextUpgrade).gameObject;
            Sign("TowersBack", t, new Vector3(-7f, -4.2f, -0.1f), "Back", MainMenuButtonEvents.TowersBack);
            Sign("PurchaseTower", t, new Vector3(0f, -4.2f, -0.1f), "Purchase", MainMenuButtonEvents.PurchaseTower);
            manager.factoryAnims = factory;
        }

        void Intro()
        {
            // A screen-space canvas, separate from the world-space screens, holding the gold
            // animation, the gem count and the intro image.
            RectTransform canvas = Host.Build.Canvas("MenuCanvas");
            Image gold = Host.Build.Image("GoldAnim", canvas, new Vector2(1f, 1f), new Vector2(-200f, -50f), new Vector2(60f, 60f));
            gold.raycastTarget = false;
            GoldAnim anim = gold.gameObject.AddComponent<GoldAnim>();
            anim.goldAnimImage = gold;
            // Three frames fetched through Build.Art.
            anim.goldSprites = new[] { Host.Build.Art("Gold1"), Host.Build.Art("Gold2"), Host.Build.Art("Gold3") };
            Host.Build.Text("GemCount", canvas, new Vector2(-100f, -50f), "", new Vector2(1f, 1f)).gameObject.AddComponent<UpdateCurrentGem>();

            // The intro image is sized to the screen at the moment of building and centred.
            Image introImage = Host.Build.Image("IntroImage", canvas, new Vector2(0.5f, 0.5f), Vector2.zero, new Vector2(Screen.width, Screen.height));
            GameObject intro = Host.Build.Go("Intro", null);
            MovieMAnager movie = intro.AddComponent<MovieMAnager>();
            movie.videoPlayer = intro.AddComponent<VideoPlayer>();
            movie.videoPlayer.clip = Engine.NewVideoClip("Intro", 1920, 1080, 2.0);
            // The cast holds because a UI image's transform is a RectTransform; a plain Transform
            // would throw InvalidCastException.
            movie.image = (RectTransform)introImage.transform;
        }
    }
}
