/*
 * Assembles the in-game scene from code and wires each component's fields to the objects it needs.
 * Build runs its steps in a fixed order: camera and event system, the tower and opponent roots,
 * the in-game UI canvas, then the game elements canvas. InGameUI fills the InGameUIManager held in
 * the ui field with top-bar widgets and six panels made by Panel, and gives each button a method
 * of that manager or of a panel component as its click action. GameElements lays out three side
 * panels that share one anchor, offset and size, and adds one tower button per entry of
 * data.towers.towers. It ends by setting the PlayerController's zoom image, points, tutorial hand
 * and colours.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    // The scene "GameScene" as the editor holds it: the camera and event system, the tower constructer, the
    // player controller, the opponent generator, the in-game UI with its panels, and the game elements canvas
    // with the towers panel (Tower1..Tower13), the tower's attributes and info panels and the warning text.
    // The map itself is instantiated by GameManager from the chosen map's prefab.
    sealed class GameScene
    {
        /// <summary>
        /// Anchor (0.5, 1) puts an element's reference point at the top centre of its parent, and
        /// Center is the middle, so with Top a negative y moves down from the top edge.
        /// </summary>
        static readonly Vector2 Top = new Vector2(0.5f, 1f);
        static readonly Vector2 Center = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// Every panel made by Panel gets this size, so its edges lie 500 px left and right and 300
        /// px up and down from its centre; titles at y 240 and buttons at y -200 stay inside those
        /// bounds.
        /// </summary>
        static readonly Vector2 PanelSize = new Vector2(1000f, 600f);

        /// <summary>
        /// The same GameData instance that GameHost gives MainMenuScene; only GameElements reads it
        /// here, for the towers list.
        /// </summary>
        readonly GameData data;
        /// <summary>
        /// Assigned at the start of InGameUI and read only while that method runs; every UI wiring
        /// in it goes through this field.
        /// </summary>
        InGameUIManager ui;

        public GameScene(GameData data)
        {
            this.data = data;
        }

        /// <summary>
        /// InGameUI assigns ui before any of its own panel code reads it, so that assignment must
        /// stay first inside it.
        /// </summary>
        public void Build()
        {
            // Reuses the menu scene's static helper, so both scenes get the same MainCamera-tagged
            // orthographic camera of size 5 at z -10 and an EventSystem.
            MainMenuScene.CameraAndEvents();
            GameObject towers = Host.Build.Go("Towers", null);
            // TowerConstructer sits under the Towers root object.
            Host.Build.Go("TowerConstructer", towers.transform).AddComponent<TowerConstructer>();
            OpponentGenerator generator = Host.Build.Go("OpponentGenerator", null).AddComponent<OpponentGenerator>();
            // The Opponents object is a child of the generator and is handed to it as
            // opponentsParent.
            generator.opponentsParent = Host.Build.Go("Opponents", generator.transform).transform;
            InGameUI();
            GameElements();
        }

        /// <summary>
        /// The Text starts with the key itself as its string, and the LocalizedTextSetter is added
        /// to the same object as the Text.
        /// </summary>
        static Text Localized(string name, Transform parent, Vector2 position, string key)
        {
            Text text = Host.Build.Text(name, parent, position, key);
            text.gameObject.AddComponent<LocalizedTextSetter>();
            return text;
        }

        /// <summary>
        /// Every panel shares the top-centre anchor, zero offset and PanelSize, carries a localized
        /// title at y 240, and is returned inactive, so callers fill it while it is hidden.
        /// </summary>
        static RectTransform Panel(string name, Transform parent, string titleKey)
        {
            RectTransform panel = Host.Build.Image(name, parent, Top, Vector2.zero, PanelSize).rectTransform;
            Localized("Title", panel, new Vector2(0f, 240f), titleKey);
            panel.gameObject.SetActive(false);
            return panel;
        }

        /// <summary>
        /// A null anchor falls back to Center; every button from this helper is 220 by 70. A null
        /// onClick is passed on as is, as MarketPanel does for its pack buttons.
        /// </summary>
        static Button Button(string name, Transform parent, Vector2 position, string label, UnityAction onClick, Vector2? anchor = null)
        {
            return Host.Build.Button(name, parent, anchor ?? Center, position, new Vector2(220f, 70f), label, onClick);
        }

        // A button whose label LocalizedTextSetter converts from its key.
        static Button LocalizedButton(string name, Transform parent, Vector2 position, string key, UnityAction onClick)
        {
            // The setter goes on the child named Label, so the button needs such a child:
            // Transform.Find returns null otherwise and the .gameObject access throws.
            Button button = Button(name, parent, position, key, onClick);
            button.transform.Find("Label").gameObject.AddComponent<LocalizedTextSetter>();
            return button;
        }

        void InGameUI()
        {
            // The canvas's root object carries InGameUIManager; each widget below is parented to
            // this canvas or one of its panels and, where kept, stored in one of ui's fields.
            RectTransform canvas = Host.Build.Canvas("InGameUIManager");
            ui = canvas.gameObject.AddComponent<InGameUIManager>();
            // Width follows Screen.width at the moment of building; centred 50 px below the top
            // with height 100, the bar covers the top 100 px.
            Host.Build.Image("TopBar", canvas, Top, new Vector2(0f, -50f), new Vector2(Screen.width, 100f));
            Vector2 topLeft = new Vector2(0f, 1f);
            Vector2 topRight = new Vector2(1f, 1f);

            // Gold is anchored to the top-left corner, 120 px in from the left edge.
            ui.currentGold = Host.Build.Text("Gold", canvas, new Vector2(120f, -50f), "", topLeft);
            ui.goldAndRemainingOpponentsToGameOverPanel = Host.Build.Go("LivesPanel", canvas);
            // The panel object gets a RectTransform so it can be laid out in the canvas; it starts
            // hidden, while CurrentWaveInfos below stays visible.
            ui.goldAndRemainingOpponentsToGameOverPanel.AddComponent<RectTransform>();
            ui.remainingOpponentsToGameOver = Host.Build.Text("Lives", ui.goldAndRemainingOpponentsToGameOverPanel.transform, new Vector2(-680f, 490f), "");
            ui.goldAndRemainingOpponentsToGameOverPanel.SetActive(false);
            ui.currentWaveInfos = Host.Build.Go("CurrentWaveInfos", canvas);
            ui.currentWaveInfos.AddComponent<RectTransform>();
            ui.waveState = Host.Build.Text("Wave", ui.currentWaveInfos.transform, new Vector2(-460f, 490f), "");

            // Start sits left of the top centre. The glow is its child, a little larger than the
            // 220 by 70 button at 230 by 80, with raycastTarget off so clicks reach the button
            // beneath it.
            ui.startButton = Button("StartButton", canvas, new Vector2(-120f, -50f), "Start", ui.StartButtonPressed, Top).gameObject;
            ui.startButtonGlow = Host.Build.Image("StartGlow", ui.startButton.transform, Center, Vector2.zero, new Vector2(230f, 80f));
            ui.startButtonGlow.raycastTarget = false;
            ui.speedBar = Host.Build.Image("SpeedBar", canvas, Top, new Vector2(130f, -50f), new Vector2(40f, 80f)).gameObject;
            ui.speedUpButton = Button("FastForward", canvas, new Vector2(240f, -50f), ">>", ui.FastForwardButtonPressed, Top);
            ui.speedWheel = Host.Build.Image("SpeedWheel", canvas, Top, new Vector2(340f, -50f), new Vector2(60f, 60f)).gameObject;
            // One wheel per top corner, 30 px in from each side edge.
            ui.commonWheels = new[]
            {
                Host.Build.Image("Wheel1", canvas, topLeft, new Vector2(30f, -50f), new Vector2(50f, 50f)).gameObject,
                Host.Build.Image("Wheel2", canvas, topRight, new Vector2(-30f, -50f), new Vector2(50f, 50f)).gameObject,
            };

            // Rank text and its 200 by 16 progress image are anchored top-right, 660 px in from
            // the right, one above the other.
            ui.playerRankText = Host.Build.Text("Rank", canvas, new Vector2(-660f, -35f), "", topRight);
            ui.playerRankProgress = Host.Build.Image("RankProgress", canvas, topRight, new Vector2(-660f, -80f), new Vector2(200f, 16f));
            // Not stored: the same PauseButtonPressed is also the pause panel's CONTINUE action.
            Button("Pause", canvas, new Vector2(-460f, -50f), "Pause", ui.PauseButtonPressed, topRight);
            Button sound = Button("Sound", canvas, new Vector2(-300f, -50f), "Sound", ui.SoundButtonPressed, topRight);
            // Each off indicator is a text under its button, 45 px below the button's centre, kept
            // as a GameObject in soundOffImage or musicOffImage.
            ui.soundOffImage = Host.Build.Text("SoundOff", sound.transform, new Vector2(0f, -45f), "Sound off").gameObject;
            Button music = Button("Music", canvas, new Vector2(-120f, -50f), "Music", ui.MusicButtonPressed, topRight);
            ui.musicOffImage = Host.Build.Text("MusicOff", music.transform, new Vector2(0f, -45f), "Music off").gameObject;
            // Anchor (0, 0) places the FPS text relative to the bottom-left corner.
            ui.fpsCounter = Host.Build.Text("Fps", canvas, new Vector2(60f, 20f), "", Vector2.zero);

            // The six panels built from here on all come from Panel, so each starts inactive with
            // its localized title at the top.
            ui.pausePanel = Panel("PausePanel", canvas, "PAUSED");
            ui.tipImage = Host.Build.Image("TipImage", ui.pausePanel, Center, new Vector2(-300f, 50f), new Vector2(200f, 200f));
            ui.tipInfo = Host.Build.Text("TipInfo", ui.pausePanel, new Vector2(150f, 50f), "");
            // The sparkles object behind the title carries a ParticleSystem and UnScaledParticle
            // together.
            Host.Build.Rect("Sparkles", ui.pausePanel, Center, new Vector2(0f, 240f), new Vector2(400f, 100f)).gameObject.AddComponent<ParticleSystem>().gameObject.AddComponent<UnScaledParticle>();
            LocalizedButton("PauseContinue", ui.pausePanel, new Vector2(-150f, -200f), "CONTINUE", ui.PauseButtonPressed);
            LocalizedButton("PauseMainMenu", ui.pausePanel, new Vector2(150f, -200f), "MAINMENU", ui.MainMenu);

            // The MAPCOMPLETED and EXTREMEMODE panels both continue through ui.ContinueGame.
            ui.gameCompletedPanel = Panel("GameCompletedPanel", canvas, "MAPCOMPLETED");
            ui.gainedGemText = Host.Build.Text("GainedGems", ui.gameCompletedPanel, new Vector2(0f, 50f), "");
            LocalizedButton("CompletedContinue", ui.gameCompletedPanel, new Vector2(0f, -200f), "CONTINUE", ui.ContinueGame);

            ui.extremeModePanel = Panel("ExtremeModePanel", canvas, "EXTREMEMODE");
            LocalizedButton("ExtremeContinue", ui.extremeModePanel, new Vector2(0f, -200f), "CONTINUE", ui.ContinueGame);

            ui.gameoverPanel = Panel("GameOverPanel", canvas, "GAMEOVER");
            // GameOverPanel is its own component on the panel; it gets ui back through
            // inGameUUManager and supplies the actions of the three buttons below.
            GameOverPanel gameOver = ui.gameoverPanel.gameObject.AddComponent<GameOverPanel>();
            gameOver.inGameUUManager = ui;
            // The gem text is placed at the centre of a 250 by 80 box, so its position is relative
            // to the box, not to the panel.
            RectTransform gemBox = Host.Build.Image("GemBox", ui.gameoverPanel, Center, new Vector2(0f, 80f), new Vector2(250f, 80f)).rectTransform;
            gameOver.currentGemText = Host.Build.Text("GameOverGems", gemBox, Vector2.zero, "");
            LocalizedButton("GameOverHome", ui.gameoverPanel, new Vector2(-300f, -200f), "HOME", gameOver.HomeButtonPressed);
            // The button's label is fixed text here; nothing in this method sets it from data.
            Button("GameOverContinue", ui.gameoverPanel, new Vector2(0f, -200f), "Continue (50)", gameOver.ContinueButtonPressed);
            Button("GameOverMarket", ui.gameoverPanel, new Vector2(300f, -200f), "Market", gameOver.MarketButtonPressed);

            ui.marketPanel = Panel("MarketPanel", canvas, "MARKET");
            // Filled by MarketPanel after Panel has already hidden it.
            MarketPanel(ui.marketPanel);

            // The boss panel's image is stored on ui, and its Start button calls
            // BossLevelStartButtonPressed.
            ui.bossLevelProfilePanel = Panel("BossPanel", canvas, "BOSSLEVEL");
            ui.bossImage = Host.Build.Image("BossImage", ui.bossLevelProfilePanel, Center, new Vector2(0f, 40f), new Vector2(250f, 250f));
            Button("BossStart", ui.bossLevelProfilePanel, new Vector2(0f, -200f), "Start", ui.BossLevelStartButtonPressed);
        }

        static void MarketPanel(RectTransform panel)
        {
            // The market panel object carries both the setter and the manager; isUI is set only
            // here, while the menu scene's setters leave it unset.
            MarketElementSetter setter = panel.gameObject.AddComponent<MarketElementSetter>();
            setter.isUI = true;
            MarketManager market = panel.gameObject.AddComponent<MarketManager>();
            market.currentGemText = Host.Build.Text("MarketGems", panel, new Vector2(-380f, 240f), "");
            // Prices cover the four packs and No Ads (indices 0 to 4), quantities only the four
            // packs; Restore gets neither.
            Text[] prices = new Text[5];
            Text[] quantities = new Text[4];
            // items and names are parallel arrays: index i gives the item, the object name and the
            // layout slot.
            MarketItems[] items = { MarketItems.pack1, MarketItems.pack2, MarketItems.pack3, MarketItems.pack4, MarketItems.tdnoads, MarketItems.restore };
            string[] names = { "Pack1", "Pack2", "Pack3", "Pack4", "Noads", "Restore" };
            for (int i = 0; i < items.Length; i++)
            {
                // The first four share a row at y 20 with 240 px steps: x -360, -120, 120, 360.
                // Items 4 and 5 go on a second row at y -160, at x -120 and 120, under the middle
                // pair.
                Vector2 place = i < 4 ? new Vector2(-360f + i * 240f, 20f) : new Vector2(-120f + (i - 4) * 240f, -160f);
                // Pack buttons get no label and no click action; the MarketButton on the same
                // object holds the item, the manager and the button.
                Button button = Button(names[i], panel, place, i == 4 ? "No Ads" : (i == 5 ? "Restore" : null), null);
                MarketButton marketButton = button.gameObject.AddComponent<MarketButton>();
                marketButton.thisItem = items[i];
                marketButton.marketManager = market;
                marketButton.thisButton = button;
                if (i < 5)
                {
                    prices[i] = Host.Build.Text("Price", button.transform, new Vector2(0f, -20f), "");
                }
                if (i < 4)
                {
                    quantities[i] = Host.Build.Text("Quantity", button.transform, new Vector2(0f, 20f), "");
                }
                else if (i == 4)
                {
                    // Only the No Ads button object is stored on the setter.
                    setter.noadsButton = button.gameObject;
                }
            }
            // These fixed assignments follow the loop's indices: reordering items or changing
            // their count without these lines would pair prices and quantities with the wrong
            // packs, and fewer than five items would leave nulls here.
            setter.pack1Price = prices[0];
            setter.pack2Price = prices[1];
            setter.pack3Price = prices[2];
            setter.pack4Price = prices[3];
            setter.noadsPrice = prices[4];
            setter.pack1Quantity = quantities[0];
            setter.pack2Quantity = quantities[1];
            setter.pack3Quantity = quantities[2];
            setter.pack4Quantity = quantities[3];
            // At (380, -240) the close button sits in the panel's lower-right corner, inside its
            // 500 by 300 half-extents.
            Button("MarketClose", panel, new Vector2(380f, -240f), "Close", market.CloseButtonPressed);
        }

        /// <summary>
        /// Builds the second canvas; its GameElementsCanvas component receives the roots of the
        /// three side panels, their canvas groups and the warning's canvas group.
        /// </summary>
        void GameElements()
        {
            RectTransform canvas = Host.Build.Canvas("GameElementsCanvas");
            GameElementsCanvas elements = canvas.gameObject.AddComponent<GameElementsCanvas>();
            // Right-middle anchor with x -192, half the 384 width; all three side panels use these
            // same values, so they lie over one another at the right edge.
            Vector2 right = new Vector2(1f, 0.5f);
            Vector2 panelPlace = new Vector2(-192f, -50f);
            Vector2 panelSize = new Vector2(384f, 980f);

            RectTransform towersPanel = Host.Build.Image("TowersPanel", canvas, right, panelPlace, panelSize).rectTransform;
            TowersPanelManager manager = towersPanel.gameObject.AddComponent<TowersPanelManager>();
            elements.towersPanel = towersPanel.gameObject;
            // The 384 by 760 scroll view leaves 110 px above and below inside the 980-high panel,
            // where the Up and Down buttons at ±420 and Cancel at -470 are placed.
            RectTransform scrollView = Host.Build.Image("ScrollView", towersPanel, Center, Vector2.zero, new Vector2(384f, 760f)).rectTransform;
            TowersPanelScrollViewHandler handler = scrollView.gameObject.AddComponent<TowersPanelScrollViewHandler>();
            handler.scrollRect = scrollView.gameObject.AddComponent<ScrollRect>();
            // Anchors are set after creation: min (0, 1) and max (1, 1) stretch the content across
            // the top of the scroll view, and the top pivot keeps its top edge in place as its
            // height changes.
            RectTransform content = Host.Build.Rect("Content", scrollView, Top, Vector2.zero, new Vector2(0f, 1000f));
            content.anchorMin = new Vector2(0f, 1f);
            content.anchorMax = new Vector2(1f, 1f);
            content.pivot = new Vector2(0.5f, 1f);
            GridLayoutGroup grid = content.gameObject.AddComponent<GridLayoutGroup>();
            grid.constraintCount = 2;
            grid.spacing = new Vector2(10f, 10f);
            // The fitter gets the grid, the content and the scroll view, and supplies the Up and
            // Down buttons' actions.
            TowersPanelContentFitter fitter = content.gameObject.AddComponent<TowersPanelContentFitter>();
            fitter.layoutGroup = grid;
            fitter.currentTransform = content;
            fitter.scrollViewTransform = scrollView;
            fitter.upButton = Button("ScrollUp", towersPanel, new Vector2(0f, 420f), "Up", fitter.UpButtonPressed).gameObject;
            fitter.downButton = Button("ScrollDown", towersPanel, new Vector2(0f, -420f), "Down", fitter.DownButtonPressed).gameObject;
            // Built with Build.Button directly to get a 300 by 36 size instead of the local
            // helper's 220 by 70.
            manager.canceltowerButton = Host.Build.Button("CancelTower", towersPanel, Center, new Vector2(0f, -470f), new Vector2(300f, 36f), "Cancel", manager.CancelBuiltTowerButton).gameObject;

            // One entry per element of data.towers.towers in array order, with buttons named
            // Tower1, Tower2 and so on; an empty array gives no buttons and an empty list. Name
            // and towerType come from the same element i, so list order matches the data's.
            manager.towerButtonAttributes = new List<TowersPanelManager.TowerButtonAttiributes>();
            for (int i = 0; i < data.towers.towers.Length; i++)
            {
                Button button = Host.Build.Button("Tower" + (i + 1), content, Center, Vector2.zero, new Vector2(150f, 225f), null, null);
                button.gameObject.AddComponent<TowersPanelButton>().towersPanelManager = manager;
                Host.Build.Text("Name", button.transform, new Vector2(0f, 60f), data.towers.towers[i].name);
                // The lock image and its Locked label cover the button's centre; raycastTarget off
                // lets presses through to the button.
                Image locked = Host.Build.Image("Lock", button.transform, Center, Vector2.zero, new Vector2(80f, 80f));
                locked.raycastTarget = false;
                Host.Build.Text("Label", locked.transform, Vector2.zero, "Locked");
                manager.towerButtonAttributes.Add(new TowersPanelManager.TowerButtonAttiributes
                {
                    towerButton = button,
                    towerPrice = Host.Build.Text("Price", button.transform, new Vector2(0f, -80f), "0"),
                    towerLockedImage = locked.gameObject,
                    towerType = data.towers.towers[i].towerType,
                });
            }

            // Same anchor, place and size as the towers panel; its CanvasGroup is handed to
            // GameElementsCanvas along with the panel object.
            RectTransform attributes = Host.Build.Image("AttributesPanel", canvas, right, panelPlace, panelSize).rectTransform;
            TowerAttiributesPanelManager panel = attributes.gameObject.AddComponent<TowerAttiributesPanelManager>();
            elements.towerAttiributesPanel = attributes.gameObject;
            elements.towerAttiributesCanvasGroup = attributes.gameObject.AddComponent<CanvasGroup>();
            panel.towerRank = Host.Build.Text("TowerRank", attributes, new Vector2(0f, 420f), "");
            // The progress image fills a back rect of the same size, so it is positioned relative
            // to that rect.
            RectTransform progressBack = Host.Build.Rect("RankProgressBack", attributes, Center, new Vector2(0f, 380f), new Vector2(200f, 16f));
            panel.towerRankProgress = Host.Build.Image("TowerRankProgress", progressBack, Center, Vector2.zero, new Vector2(200f, 16f));
            panel.towerKills = Host.Build.Text("Kills", attributes, new Vector2(0f, 330f), "");
            panel.currentTowerUpgradeImage = Host.Build.Image("UpgradeImage", attributes, Center, new Vector2(0f, 200f), new Vector2(150f, 150f));
            panel.hammerTowerHammer = Host.Build.Image("HammerImage", attributes, Center, new Vector2(60f, 240f), new Vector2(50f, 50f));
            panel.currentTowerUpgradeInfoText = Host.Build.Text("UpgradeInfo", attributes, new Vector2(0f, 80f), "");
            // The price and rank groups share position and size, so they overlap; each holds one
            // text stored on the panel manager.
            panel.priceElements = Host.Build.Rect("PriceElements", attributes, Center, new Vector2(0f, 20f), new Vector2(300f, 50f)).gameObject;
            panel.currentTowerUpgradePriceText = Host.Build.Text("UpgradePrice", panel.priceElements.transform, Vector2.zero, "");
            panel.rankTextElements = Host.Build.Rect("RankElements", attributes, Center, new Vector2(0f, 20f), new Vector2(300f, 50f)).gameObject;
            panel.currentTowerUpgradeRankText = Host.Build.Text("UpgradeRank", panel.rankTextElements.transform, Vector2.zero, "");
            panel.upgradeButton = LocalizedButton("Upgrade", attributes, new Vector2(0f, -80f), "UPGRADE", panel.UpgradeButtonPressed);
            // The Locked text sits under the Upgrade button and is stored as a GameObject.
            panel.upgradeLockedImage = Host.Build.Text("UpgradeLocked", panel.upgradeButton.transform, new Vector2(0f, -45f), "Locked").gameObject;
            // Sell's action is TowerDestroyButtonPressed, and its price text sits 45 px below it.
            Button sell = LocalizedButton("Sell", attributes, new Vector2(0f, -200f), "SELL", panel.TowerDestroyButtonPressed);
            panel.currentTowerDestroyPriceText = Host.Build.Text("SellPrice", sell.transform, new Vector2(0f, -45f), "");
            Button("AttributesClose", attributes, new Vector2(0f, -400f), "Close", panel.CloseTowerAttributesPanelButton);
            // The attributes and info panels start hidden; the towers panel is left active.
            attributes.gameObject.SetActive(false);

            RectTransform info = Host.Build.Image("InfoPanel", canvas, right, panelPlace, panelSize).rectTransform;
            TowerInfoPanel infoPanel = info.gameObject.AddComponent<TowerInfoPanel>();
            elements.towerInfoPanel = info.gameObject;
            elements.towerInfoCanvasGroup = info.gameObject.AddComponent<CanvasGroup>();
            infoPanel.towerName = Host.Build.Text("TowerName", info, new Vector2(0f, 420f), "");
            infoPanel.towerImage = Host.Build.Image("TowerImage", info, Center, new Vector2(0f, 220f), new Vector2(200f, 260f));
            infoPanel.secondaryTowerImage = Host.Build.Image("SecondaryImage", info, Center, new Vector2(60f, 300f), new Vector2(60f, 60f));
            infoPanel.towerInfo = Host.Build.Text("TowerInfo", info, new Vector2(0f, 0f), "");
            Button("InfoClose", info, new Vector2(0f, -400f), "Close", infoPanel.ClosePanel);
            info.gameObject.SetActive(false);

            // The warning's CanvasGroup, not its Text, goes into warningInfoText; blocksRaycasts
            // off lets clicks pass through it.
            RectTransform warning = Host.Build.Rect("Warning", canvas, Center, new Vector2(-200f, 0f), new Vector2(600f, 80f));
            elements.warningInfoText = warning.gameObject.AddComponent<CanvasGroup>();
            elements.warningInfoText.blocksRaycasts = false;
            Host.Build.Text("WarningText", warning, Vector2.zero, "");

            // PlayerController is on its own root object, while its zoom image and two points are
            // on this canvas.
            PlayerController player = Host.Build.Go("PlayerController", null).AddComponent<PlayerController>();
            Image zoom = Host.Build.Image("ZoomImage", canvas, Center, Vector2.zero, new Vector2(200f, 200f));
            zoom.raycastTarget = false;
            zoom.gameObject.SetActive(false);
            player.zoomCameraImage = zoom.gameObject;
            // The top and bottom points are 10 by 10 markers 600 px apart, both at x -300 from the
            // centre.
            player.topPoint = Host.Build.Rect("TopPoint", canvas, Center, new Vector2(-300f, 300f), new Vector2(10f, 10f));
            player.bottomPoint = Host.Build.Rect("BottomPoint", canvas, Center, new Vector2(-300f, -300f), new Vector2(10f, 10f));
            // ZoomCamera is a plain object at z -10, the main camera's depth; no Camera component
            // is added here.
            player.zoomCamera = Host.Build.Go("ZoomCamera", null, new Vector3(0f, 0f, -10f));
            // The hand sits at z -6 with a hidden TapCircle child, and the hand itself also starts
            // inactive.
            SpriteRenderer hand = Host.Build.Sprite("TutorialHand", null, new Vector3(0f, 0f, -6f), 0.8f, 0.8f);
            Host.Build.Sprite("TapCircle", hand.transform, Vector3.zero, 0.5f, 0.5f).gameObject.SetActive(false);
            hand.gameObject.SetActive(false);
            player.tutorialHand = hand.gameObject;
            // Half-transparent red, half-transparent white and fully transparent white.
            player.redColorWithAlpha = new Color(1f, 0f, 0f, 0.5f);
            player.whiteColorWithAlpha = new Color(1f, 1f, 1f, 0.5f);
            player.whiteColorWithNoAlpha = new Color(1f, 1f, 1f, 0f);
        }
    }
}
