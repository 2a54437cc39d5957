/*
 * Builds the game's asset set on each Create call: rank unlocks, shared effect prefabs, the
 * object-pool list, twenty opponents, five bosses, thirteen towers with their upgrade lists,
 * fifteen waves, two maps, three tips and three fog sprites. Make runs these steps in an order the
 * data needs. The explosion prefab exists before any missile or opponent reads it. The pool is
 * filled before the zeppelin tower takes its guided missile from it, and the opponents exist
 * before the waves index them. Sprites come from Build.Art, so parts with the same name and size
 * share one Sprite.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityStandIn;

namespace Host
{
    // The assets the Unity editor holds for the game: the data objects and the prefabs of towers, opponents,
    // bosses, maps, missiles and effects. Built once, not live, shared by both scenes.
    sealed class GameData
    {
        public TDRankSystem rankSystem;
        public TDOpponentElements opponents;
        public TDBossElements bosses;
        public TDTowerElements towers;
        public TdMapElements maps;
        public TDLevelElements levels;
        public List<GameConstants.Tips> tips;
        public List<ObjectPooler.ObjectPoolItem> poolItems;
        public List<GameObject> fogs;

        /// <summary>
        /// These prefabs are shared by many objects. Make and MakeOpponents set them, and Missile,
        /// Opponent and the tower setup assign the same object to every user.
        /// </summary>
        GameObject explosion;
        GameObject groundHit;
        GameObject shadow;
        GameObject freeze;
        GameObject getHit;
        GameObject death;

        public static GameData Create()
        {
            // The lambda that builds and fills the data is handed to Engine.BuildAssets, and
            // Create returns what that call returns.
            return Engine.BuildAssets(() =>
            {
                GameData data = new GameData();
                data.Make();
                return data;
            });
        }

        void Make()
        {
            rankSystem = ScriptableObject.CreateInstance<TDRankSystem>();
            // The first five towers are open at rank 0 and the rest open at ranks 1 to 5, with the
            // chaos tower last at rank 5.
            rankSystem.archerTowerUnlockRank = 0;
            rankSystem.cannonTowerUnlockRank = 0;
            rankSystem.iceTowerUnlockRank = 0;
            rankSystem.farmTowerUnlockRank = 0;
            rankSystem.helperTowerUnlockRank = 0;
            rankSystem.zeusTowerUnlockRank = 1;
            rankSystem.boomerangTowerUnlockRank = 1;
            rankSystem.trapTowerUnlockRank = 1;
            rankSystem.magicTowerUnlockRank = 2;
            rankSystem.lightningTowerUnlockRank = 2;
            rankSystem.whirlwindTowerUnlockRank = 3;
            rankSystem.zepplinTowerUnlockRank = 4;
            rankSystem.chaosTowerUnlockRank = 5;

            // Explosion must exist before Missile, Opponent and the zeppelin bomb read the field,
            // or they would hold null. MakePool puts groundHit into the pool.
            explosion = Effect("Explosion", false);
            groundHit = Effect("GroundHit", true);
            // MakePool must come before MakeTowers, which takes poolItems[3]. MakeOpponents must
            // come before MakeLevels, which indexes its opponent array.
            MakePool();
            MakeOpponents();
            MakeBosses();
            MakeTowers();
            MakeLevels();
            MakeMaps();

            tips = new List<GameConstants.Tips>
            {
                new GameConstants.Tips { Image = Build.Art("Tip1"), tipInfo = "Build towers beside the road: the road itself takes none." },
                new GameConstants.Tips { Image = Build.Art("Tip2"), tipInfo = "A Helper Tower boosts the damage and range of the towers around it." },
                new GameConstants.Tips { Image = Build.Art("Tip3"), tipInfo = "Every tenth wave ends with a boss." },
            };

            fogs = new List<GameObject>();
            // Three fog strips, each 12 by 3, are placed at y -3, 0 and 3 with z -2.
            for (int i = 0; i < 3; i++)
            {
                SpriteRenderer fog = Build.Sprite("Fog" + (i + 1), null, new Vector3(0f, -3f + i * 3f, -2f), 12f, 3f);
                fogs.Add(fog.gameObject);
            }
        }

        // An effect that shows for a moment and then goes (or, pooled, is put back in the pool).
        static GameObject Effect(string name, bool pooled)
        {
            // Effects made with pooled false (Explosion, Death, MagicHit) are only referenced by
            // other prefabs. Those with true are put in the pool list.
            GameObject go = Build.Sprite(name, null, Vector3.zero, 0.6f, 0.6f).gameObject;
            MiscController misc = go.AddComponent<MiscController>();
            misc.isPooled = pooled;
            misc.selfDestroyTime = 0.5f;
            return go;
        }

        static void Body(GameObject go, float radius, bool enabled = true)
        {
            // Each body gets a Rigidbody2D and a trigger circle, so it reports overlaps instead of
            // colliding. Passing enabled false leaves the circle off, as the zeppelin bomb does.
            go.AddComponent<Rigidbody2D>();
            CircleCollider2D col = go.AddComponent<CircleCollider2D>();
            col.radius = radius;
            col.isTrigger = true;
            col.enabled = enabled;
        }

        GameObject Missile(string name, bool pooled, bool exploding, float explosionRange, int explosionDamage)
        {
            GameObject go = Build.Sprite(name, null, Vector3.zero, 0.3f, 0.3f).gameObject;
            MissleManager missile = go.AddComponent<MissleManager>();
            missile.isPooled = pooled;
            missile.isExploding = exploding;
            // Every missile points at the one explosion prefab. Missiles that do not explode are
            // made with range 0 and damage 0.
            missile.explosionEffect = explosion;
            missile.explosionRange = explosionRange;
            missile.explosionDamage = explosionDamage;
            Body(go, 0.2f);
            return go;
        }

        void MakePool()
        {
            GameObject boomerang = Missile("Boomerang", true, false, 0f, 0);
            // The boomerang is flagged indestructible after Missile makes it, because Missile
            // takes no parameter for that.
            boomerang.GetComponent<MissleManager>().isUndestructible = true;
            GameObject chain = Build.Sprite("ChainLightning", null, Vector3.zero, 0.4f, 0.4f).gameObject;
            // The chain-lightning prefab gets a TrailRenderer, which is stored in
            // AnimatedTexture's lR field.
            chain.AddComponent<AnimatedTexture>().lR = chain.AddComponent<TrailRenderer>();
            GameObject guided = Build.Sprite("GuidedMissile", null, Vector3.zero, 0.3f, 0.3f).gameObject;
            guided.AddComponent<GuidedMissle>().isPooled = true;
            // MakeTowers relies on this order: index 3 is the guided missile it gives to the
            // zeppelin upgrades. Start counts are 10, 10, 20, 10, 5, 5 and 10.
            poolItems = new List<ObjectPooler.ObjectPoolItem>
            {
                PoolItem(Effect("OpponentDeath", true), 10),
                PoolItem(groundHit, 10),
                PoolItem(Missile("NormalMissile", true, false, 0f, 0), 20),
                PoolItem(guided, 10),
                PoolItem(boomerang, 5),
                PoolItem(chain, 5),
                PoolItem(Effect("Thunder", true), 10),
            };
        }

        static ObjectPooler.ObjectPoolItem PoolItem(GameObject prefab, int amount)
        {
            // Every item built here has shouldExpand set to true.
            return new ObjectPooler.ObjectPoolItem { objectToPool = prefab, amountToPool = amount, shouldExpand = true };
        }

        GameObject Opponent(string name, float life, float income, float speed, bool flying, bool boss)
        {
            // Bosses are drawn and collide at 1.2 units, and other opponents at 0.6.
            float size = boss ? 1.2f : 0.6f;
            SpriteRenderer body = Build.Sprite(name, null, Vector3.zero, size, size);
            GameObject go = body.gameObject;
            go.tag = "Enemy";
            // Flying opponents go on layer 13 and land ones on layer 12; isLandUnit below holds
            // the same flag inverted.
            go.layer = flying ? 13 : 12;
            go.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
            OpponentManager opponent = go.AddComponent<OpponentManager>();
            opponent.opponentLevel = 1;
            opponent.life = life;
            opponent.income = income;
            opponent.speed = speed;
            opponent.isLandUnit = !flying;
            opponent.isBoss = boss;
            // The life bar is a 1 by 0.1 child placed 0.7 of the body size above the centre.
            // Scaling its x by size makes it as wide as the body: 0.6 units for an opponent, 1.2
            // for a boss.
            opponent.lifeBar = Build.Sprite("LifeBar", go.transform, new Vector3(0f, size * 0.7f, -0.01f), 1f, 0.1f);
            opponent.lifeBar.transform.localScale = new Vector3(size, 1f, 1f);
            // These fields hold the prefabs MakeOpponents sets before its loop; if Opponent ran
            // before that, they would be null.
            opponent.shadow = shadow;
            opponent.freezeAnim = freeze;
            opponent.explosionEffect = explosion;
            opponent.getHitEffect = getHit;
            opponent.deathEffect = death;
            return go;
        }

        void MakeOpponents()
        {
            // The shared prefabs must be set before the loop below, because Opponent reads them
            // for each opponent and boss.
            shadow = Build.Sprite("Shadow", null, Vector3.zero, 1f, 0.5f).gameObject;
            freeze = Build.Go("Freeze", null);
            Build.Sprite("Ice", freeze.transform, Vector3.zero, 1f, 1f);
            getHit = Build.Go("GetHit", null);
            // GetHit holds a Flash sprite whose Animator has one state, Idle, of length 0.3.
            Build.Animator(Build.Sprite("Flash", getHit.transform, Vector3.zero, 0.5f, 0.5f).gameObject, ("Idle", 0.3f));
            death = Effect("Death", false);

            opponents = ScriptableObject.CreateInstance<TDOpponentElements>();
            opponents.opponents = new GameObject[20];
            for (int i = 0; i < 20; i++)
            {
                // Every fourth opponent flies: indices 3, 7, 11, 15 and 19, which are Opponent4,
                // Opponent8, Opponent12, Opponent16 and Opponent20.
                bool flying = i % 4 == 3;
                // Life is 2 + 2i and income is 5 + i, so Opponent1 has 2 life and 5 income and
                // Opponent20 has 40 and 24. Speed cycles through 1.0, 1.1, 1.2, 1.3 and 1.4 every
                // five opponents.
                opponents.opponents[i] = Opponent("Opponent" + (i + 1), 2 + i * 2, 5 + i, 1f + (i % 5) * 0.1f, flying, false);
            }
        }

        void MakeBosses()
        {
            bosses = ScriptableObject.CreateInstance<TDBossElements>();
            bosses.bosses = new GameObject[5];
            for (int i = 0; i < bosses.bosses.Length; i++)
            {
                // The five bosses are alike (100 life, 50 income, speed 0.6, on land) and differ
                // only in name.
                bosses.bosses[i] = Opponent("Boss" + (i + 1), 100, 50, 0.6f, false, true);
            }
        }

        // A tower's upgrades: the first opens at tower rank 0, the next at rank 1, and so on.
        static TDTowerUpgrades Upgrades(string tower, params string[] infos)
        {
            TDTowerUpgrades upgrades = ScriptableObject.CreateInstance<TDTowerUpgrades>();
            upgrades.towerUpgrades = new List<TowerUpgrades>();
            // Prices go by upgrade index. The table has six entries, so a tower with two to six
            // upgrades takes its prices from it; more than six would run past its end.
            int[] prices = { 60, 120, 200, 320, 480, 700 };
            for (int i = 0; i < infos.Length; i++)
            {
                upgrades.towerUpgrades.Add(new TowerUpgrades
                {
                    upgradePrice = infos.Length == 1 ? 1000 : prices[i],
                    upgradeSprite = Build.Art(tower + " Upgrade " + (i + 1)),
                    upgradeInfo = infos[i],
                    upgradeUnlockRank = i,
                });
            }
            return upgrades;
        }

        // The parts every tower has: the tower on layer 14 (its collider is enabled once it is built), the
        // renderer, the range image, the range on layer 8 that carries the tower's own script, the fire effect.
        static TowerManager Tower<TScript, TUpgrades>(string name, TowerTypes type, int price, int damage, float freq, float range, string info, TDTowerUpgrades upgrades)
            where TScript : MonoBehaviour
            where TUpgrades : MonoBehaviour
        {
            GameObject go = Build.Go(name, null);
            go.tag = "Tower";
            go.layer = 14;
            BoxCollider2D box = go.AddComponent<BoxCollider2D>();
            box.size = new Vector2(0.8f, 0.8f);
            box.offset = new Vector2(0f, 0.2f);
            box.enabled = false;
            TowerManager tower = go.AddComponent<TowerManager>();
            tower.towerType = type;
            tower.towerPrice = price;
            tower.towerDamage = damage;
            tower.towerFreq = freq;
            tower.towerInfo = info;
            tower.tdTowerUpgrades = upgrades;
            tower.towerRenderer = Build.Sprite("Renderer", go.transform, new Vector3(0f, 0.3f, 0f), 0.9f, 1.2f);
            tower.towerRenderer.sortingOrder = 5;
            // The range image's side is twice the range, so it matches the range circle of that
            // radius: range 2.5 gives a 5 by 5 image.
            tower.towerAreaImage = Build.Sprite("Area", go.transform, Vector3.zero, range * 2f, range * 2f);
            // Art caches by name and size, so every tower shares the same three construction
            // sprites.
            tower.constructionSprites = new[] { Build.Art("Construction1"), Build.Art("Construction2"), Build.Art("Construction3") };
            GameObject rangeGo = Build.Go("Range", go.transform);
            rangeGo.layer = 8;
            CircleCollider2D circle = rangeGo.AddComponent<CircleCollider2D>();
            circle.radius = range;
            circle.isTrigger = true;
            circle.enabled = false;
            TScript script = rangeGo.AddComponent<TScript>();
            // The fields are set by reflection because TScript and TUpgrades are known only as
            // MonoBehaviour. Each TScript needs a public field currentManager and each TUpgrades a
            // public field towerManager, each able to hold a TowerManager; otherwise GetField
            // returns null and SetValue throws.
            typeof(TScript).GetField("currentManager").SetValue(script, tower);
            // relatedCustomTowerManager points at the Range object. MakeTowers uses it to find
            // each tower's own script with GetComponent.
            tower.relatedCustomTowerManager = rangeGo;
            tower.towerFireEffect = Build.Go("Fire", go.transform, new Vector3(0f, 0.8f, 0f)).AddComponent<ParticleSystem>();
            // relatedTowerUpgrades is the tower root, which also carries the upgrades script added
            // next.
            tower.relatedTowerUpgrades = go;
            TUpgrades upgradeScript = go.AddComponent<TUpgrades>();
            typeof(TUpgrades).GetField("towerManager").SetValue(upgradeScript, tower);
            return tower;
        }

        void MakeTowers()
        {
            // The order in which towers are added here becomes their order in towers.towers.
            List<TowerManager> all = new List<TowerManager>();

            TowerManager archer = Tower<ArcherTower, ArcherTowerUpgrades>("Archer Tower", TowerTypes.ARCHER, 70, 1, 0.5f, 2.5f,
                "Shoots arrows at the opponent nearest the end of the road.",
                Upgrades("Archer", "Shoots three opponents at once.", "More damage, range +10%.", "Shoots twice as fast.", "More damage.", "Shoots five opponents, range +20%.", "More damage."));
            // Each upgrades script is linked to the tower script on the Range child, found through
            // relatedCustomTowerManager.
            archer.GetComponent<ArcherTowerUpgrades>().archerTower = archer.relatedCustomTowerManager.GetComponent<ArcherTower>();
            all.Add(archer);

            TowerManager cannon = Tower<CannonTower, CannonTowerUpgrades>("Cannon Tower", TowerTypes.CANNON, 100, 2, 1.5f, 2.5f,
                "Fires cannon balls that explode among land opponents.",
                Upgrades("Cannon", "Bigger cannon balls.", "Fires faster, range +10%.", "More damage, range +10%.", "Heavy cannon balls, range +10%.", "Burning cannon balls, range +10%.", "Mega cannon balls, range +10%."));
            // The cannon and trap towers cannot attack flying opponents.
            cannon.canAttackFlyingEnemy = false;
            // Cannon balls are not pooled and they explode. Range and damage are 0.8 and 1 at
            // first, then 1 and 2, 1.2 and 8, 1.4 and 16, and 1.6 and 32 for upgrades 1, 4, 5 and
            // 6. Upgrades 2 and 3 get no missile here.
            cannon.towerMissle = Missile("CannonBall", false, true, 0.8f, 1);
            CannonTowerUpgrades cannonUpgrades = cannon.GetComponent<CannonTowerUpgrades>();
            cannonUpgrades.cannonTower = cannon.relatedCustomTowerManager.GetComponent<CannonTower>();
            cannonUpgrades.upgrade1Missile = Missile("CannonBall1", false, true, 1f, 2);
            cannonUpgrades.upgrade4Missile = Missile("CannonBall4", false, true, 1.2f, 8);
            cannonUpgrades.upgrade5Missile = Missile("CannonBall5", false, true, 1.4f, 16);
            cannonUpgrades.upgrade6Missile = Missile("CannonBall6", false, true, 1.6f, 32);
            all.Add(cannon);

            TowerManager ice = Tower<IceTower, IceTowerUpgrades>("Ice Tower", TowerTypes.ICE, 90, 0, 1.5f, 2.2f,
                "Slows the opponents in its range down.",
                Upgrades("Ice", "Range +10%.", "Freezes faster, range +10%.", "Longer freeze, range +10%.", "Slows three opponents, range +10%.", "Slows every opponent in range.", "Frozen opponents explode and stun the others."));
            IceTower iceTower = ice.relatedCustomTowerManager.GetComponent<IceTower>();
            // The area effect is 4.4 wide, twice the ice tower's range of 2.2, so it matches the
            // range image; it starts hidden.
            iceTower.areaEffect = Build.Sprite("AreaEffect", ice.transform, Vector3.zero, 4.4f, 4.4f).gameObject;
            iceTower.areaEffect.SetActive(false);
            IceTowerUpgrades iceUpgrades = ice.GetComponent<IceTowerUpgrades>();
            iceUpgrades.icetower = iceTower;
            iceUpgrades.iceAnim = Build.Sprite("IceAnim", ice.transform, new Vector3(0f, 0.9f, 0f), 0.5f, 0.5f).gameObject;
            iceUpgrades.upgradedAnimPlace = Build.Go("UpgradedAnimPlace", ice.transform, new Vector3(0f, 1.2f, 0f)).transform;
            all.Add(ice);

            TowerManager zeus = Tower<ZeusTower, ZeusTowerUpgrades>("Zeus Tower", TowerTypes.ZEUS, 150, 4, 1f, 2.5f,
                "Strikes an opponent anywhere on the map with lightning.",
                Upgrades("Zeus", "Strikes two opponents.", "Strikes three opponents.", "Strikes four, faster.", "Strikes five opponents.", "Strikes six opponents.", "Strikes seven opponents."));
            all.Add(zeus);

            TowerManager magic = Tower<MagicTower, MagicTowerUpgrades>("Magic Tower", TowerTypes.MAGIC, 160, 1, 1f, 2.5f,
                "Drains the life of an opponent and may confuse it.",
                Upgrades("Magic", "Drains more, confuses more often.", "Drains more, range +10%.", "Sends ghosts along the road.", "Drains more, range +20%.", "Stronger ghosts, more often.", "The strongest ghosts."));
            MagicTower magicTower = magic.relatedCustomTowerManager.GetComponent<MagicTower>();
            // The ghost prefab has no parent and its own trigger body of radius 0.3. Its
            // SpriteRenderer is stored on the ghost script.
            magicTower.towerGhost = Build.Sprite("Ghost", null, Vector3.zero, 0.6f, 0.6f).gameObject;
            GhostOfMagicTower ghost = magicTower.towerGhost.AddComponent<GhostOfMagicTower>();
            ghost.currentRenderer = magicTower.towerGhost.GetComponent<SpriteRenderer>();
            Body(magicTower.towerGhost, 0.3f);
            magic.towerFireGroundHitEffect = Effect("MagicHit", false);
            magic.GetComponent<MagicTowerUpgrades>().magicTower = magicTower;
            all.Add(magic);

            TowerManager lightning = Tower<LightningTower, LightningTowerUpgrades>("Lightning Tower", TowerTypes.LIGHTNING, 170, 2, 1.2f, 2.5f,
                "Shoots lightning that chains from opponent to opponent.",
                Upgrades("Lightning", "Chains six times.", "Chains nine times.", "Chains twelve times, faster, range +10%.", "Chains fifteen times.", "Chains eighteen times, faster.", "Chains twenty-one times."));
            lightning.piercingEffect = 3;
            LightningTower lightningTower = lightning.relatedCustomTowerManager.GetComponent<LightningTower>();
            lightning.GetComponent<LightningTowerUpgrades>().lightningTower = lightningTower;
            all.Add(lightning);

            TowerManager boomerang = Tower<BoomerangTower, BoomerangTowerUpgrades>("Boomerang Tower", TowerTypes.BOOMERANG, 130, 3, 1.5f, 2.5f,
                "Throws boomerangs that hit everything on their way and come back.",
                Upgrades("Boomerang", "More damage.", "Throws at two opponents, faster.", "More damage, range +20%.", "Throws at three opponents.", "Throws faster.", "Throws at five opponents."));
            BoomerangTower boomerangTower = boomerang.relatedCustomTowerManager.GetComponent<BoomerangTower>();
            boomerangTower.rotatingBoomerang = Build.Sprite("RotatingBoomerang", boomerang.transform, new Vector3(0f, 1f, 0f), 0.4f, 0.4f).gameObject;
            BoomerangTowerUpgrades boomerangUpgrades = boomerang.GetComponent<BoomerangTowerUpgrades>();
            boomerangUpgrades.boomerangTower = boomerangTower;
            all.Add(boomerang);

            TowerManager whirlwind = Tower<WhirlwindTower, WhirlwindTowerUpgrades>("Whirlwind Tower", TowerTypes.WHIRLWIND, 180, 3, 1f, 2f,
                "Its hammer hits every opponent around it.",
                Upgrades("Whirlwind", "Stuns now and then.", "Hits faster, stuns longer.", "More damage, longer stuns.", "A bigger hammer, range +10%.", "Stuns more often.", "Hits fastest."));
            WhirlwindTower whirlwindTower = whirlwind.relatedCustomTowerManager.GetComponent<WhirlwindTower>();
            whirlwindTower.hammer = Build.Sprite("Hammer", whirlwind.transform, new Vector3(0f, 0.6f, 0f), 0.5f, 0.5f).gameObject;
            WhirlwindTowerUpgrades whirlwindUpgrades = whirlwind.GetComponent<WhirlwindTowerUpgrades>();
            whirlwindUpgrades.whirlWindTower = whirlwindTower;
            whirlwindUpgrades.hammerRenderer = whirlwindTower.hammer.GetComponent<SpriteRenderer>();
            whirlwindUpgrades.hammers = new[] { Build.Art("Hammer1"), Build.Art("Hammer2") };
            all.Add(whirlwind);

            TowerManager zeppelin = Tower<ZepplineTower, ZeppelineTowerUpgrades>("Zeppelin Tower", TowerTypes.ZEPPLIN, 250, 2, 1.5f, 2.5f,
                "A zeppelin patrols the sky and fires missiles all around.",
                Upgrades("Zeppelin", "Six missiles, faster.", "Eight missiles.", "Guided missiles.", "More guided missiles.", "Drops bombs on the road.", "Ten missiles, fastest."));
            ZepplineTower zeppelinTower = zeppelin.relatedCustomTowerManager.GetComponent<ZepplineTower>();
            zeppelinTower.zepplineParent = Build.Sprite("Zeppelin", zeppelin.transform, new Vector3(0f, 1.5f, -0.5f), 1.2f, 0.6f).gameObject;
            zeppelinTower.bombsParent = Build.Go("Bombs", zeppelin.transform).transform;
            // The bomb prefab has no parent, and its trigger circle starts disabled.
            zeppelinTower.bomb = Build.Sprite("Bomb", null, Vector3.zero, 0.3f, 0.3f).gameObject;
            ZeppelinBomb bomb = zeppelinTower.bomb.AddComponent<ZeppelinBomb>();
            bomb.explosionEffect = explosion;
            Body(zeppelinTower.bomb, 0.3f, false);
            ZeppelineTowerUpgrades zeppelinUpgrades = zeppelin.GetComponent<ZeppelineTowerUpgrades>();
            zeppelinUpgrades.zepplineTower = zeppelinTower;
            // This is the GuidedMissile prefab, index 3 of the pool list built by MakePool.
            zeppelinUpgrades.guidedMissile = poolItems[3].objectToPool;
            zeppelinUpgrades.roadImage = Build.Sprite("Road", zeppelin.transform, Vector3.zero, 1f, 1f);
            // Seven road sprites, ZeppelinRoad0 to ZeppelinRoad6, are filled in by the loop.
            zeppelinUpgrades.zepplineTowerRoads = new Sprite[7];
            for (int i = 0; i < 7; i++)
            {
                zeppelinUpgrades.zepplineTowerRoads[i] = Build.Art("ZeppelinRoad" + i);
            }
            all.Add(zeppelin);

            TowerManager trap = Tower<TrapTower, TrapTowerUpgrades>("Trap Tower", TowerTypes.TRAP, 120, 3, 2f, 2.5f,
                "Lays traps on the road that blow up under land opponents.",
                Upgrades("Trap", "Stronger traps.", "Traps further away, faster.", "Spiked traps.", "Heavy traps.", "Bomb traps, faster.", "Mega bomb traps."));
            trap.canAttackFlyingEnemy = false;
            TrapTower trapTower = trap.relatedCustomTowerManager.GetComponent<TrapTower>();
            trapTower.trapsParent = Build.Go("Traps", trap.transform).transform;
            // Trap damage doubles at each step: 10 for the base trap, then 20, 40, 80, 160, 320
            // and 640 for levels 1 to 6.
            trap.towerMissle = Trap("Trap", 10);
            TrapTowerUpgrades trapUpgrades = trap.GetComponent<TrapTowerUpgrades>();
            trapUpgrades.trapTower = trapTower;
            trapUpgrades.level1Trap = Trap("Trap1", 20);
            trapUpgrades.level2Trap = Trap("Trap2", 40);
            trapUpgrades.level3Trap = Trap("Trap3", 80);
            trapUpgrades.level4Trap = Trap("Trap4", 160);
            trapUpgrades.level5Trap = Trap("Trap5", 320);
            trapUpgrades.level6Trap = Trap("Trap6", 640);
            all.Add(trap);

            // Chaos deals 500 damage per hit to every opponent in range (isAreaDamage). Its single
            // upgrade costs 1000 through Upgrades.
            TowerManager chaos = Tower<ChaosTower, ChaosTowerUpgrades>("Chaos Tower", TowerTypes.CHAOS, 400, 500, 1f, 2.5f,
                "Hits every opponent in its range at once.",
                Upgrades("Chaos", "Hits four times as fast, range +20%."));
            chaos.isAreaDamage = true;
            ChaosTowerUpgrades chaosUpgrades = chaos.GetComponent<ChaosTowerUpgrades>();
            chaosUpgrades.chaosTower = chaos.relatedCustomTowerManager.GetComponent<ChaosTower>();
            chaosUpgrades.towerEffect = Build.Sprite("ChaosEffect", chaos.transform, new Vector3(0f, 0.9f, 0f), 0.5f, 0.5f).gameObject;
            chaosUpgrades.upgradedEffectPlace = Build.Go("UpgradedEffectPlace", chaos.transform, new Vector3(0f, 1.3f, 0f)).transform;
            all.Add(chaos);

            TowerManager helper = Tower<HelperTower, HelperTowerUpgrades>("Helper Tower", TowerTypes.HELPER, 150, 0, 1f, 2.5f,
                "Boosts the damage and range of the towers around it.",
                Upgrades("Helper", "Damage +20%, range +10%.", "Damage +30%, range +15%.", "Damage +40%, range +20%.", "Damage +50%, range +25%.", "Damage +60%, range +30%.", "Damage +70%, range +35%."));
            helper.GetComponent<HelperTowerUpgrades>().helperTower = helper.relatedCustomTowerManager.GetComponent<HelperTower>();
            all.Add(helper);

            TowerManager farm = Tower<FarmTower, FarmTowerUpgrades>("Farm Tower", TowerTypes.FARM, 120, 1, 5f, 1f,
                "Earns gold while a wave is on.",
                Upgrades("Farm", "Earns 3 gold.", "Earns 9 gold.", "Earns 27 gold.", "Earns 81 gold.", "Earns 243 gold.", "Earns 729 gold."));
            // The farm's income text is an empty label with no parent.
            farm.relatedCustomTowerManager.GetComponent<FarmTower>().incomeText = Build.Label("IncomeText", null, Vector3.zero, "").gameObject;
            all.Add(farm);

            towers = ScriptableObject.CreateInstance<TDTowerElements>();
            towers.towers = all.ToArray();
        }

        static GameObject Trap(string name, int damage)
        {
            GameObject go = Build.Sprite(name, null, Vector3.zero, 0.4f, 0.4f).gameObject;
            // Each trap is a 0.4 sprite with a TrapBomb carrying its damage and a trigger body of
            // radius 0.25.
            go.AddComponent<TrapBomb>().trapDamage = damage;
            Body(go, 0.25f);
            return go;
        }

        // Waves 1 to 10, then five sets that repeat; their opponents grow stronger as the waves go on.
        void MakeLevels()
        {
            levels = ScriptableObject.CreateInstance<TDLevelElements>();
            levels.levelParameters = new Level { waveParameters = new WaveParameters[15] };
            for (int i = 0; i < 15; i++)
            {
                List<SingleWaveElement> elements = new List<SingleWaveElement>();
                if (i < 10)
                {
                    // The first ten waves each send 5 + i of opponent i + 1: wave 1 sends 5 of
                    // Opponent1, and wave 10 sends 14 of Opponent10.
                    elements.Add(new SingleWaveElement { OpponentType = opponents.opponents[i], OpponentLevel = 0, Count = 5 + i });
                }
                else
                {
                    // Later waves send 6 of each kind in a growing set. Wave 11 has Opponent11,
                    // wave 12 adds Opponent12, and from wave 14 there are four kinds. Since j is
                    // at most 3, the index stays between 10 and 13.
                    for (int j = 0; j <= i - 10 && j < 4; j++)
                    {
                        elements.Add(new SingleWaveElement { OpponentType = opponents.opponents[Math.Min(10 + j, 19)], OpponentLevel = 0, Count = 6 });
                    }
                }
                levels.levelParameters.waveParameters[i] = new WaveParameters { singleWaveElements = elements.ToArray() };
            }
        }

        void MakeMaps()
        {
            maps = ScriptableObject.CreateInstance<TdMapElements>();
            maps.maps = new[]
            {
                new Map
                {
                    mapName = "Green Valley",
                    mapSprite = Build.Art("Green Valley Map", 6f, 3.4f),
                    mapDifficulty = Map.MapDifficulty.EASY,
                    income = 100,
                    BgElemenets = MapBackground("Green Valley", new Vector3(-4f, 3f, 0f),
                        new[] { new Vector2(-9.6f, 1.5f), new Vector2(-1.5f, 1.5f), new Vector2(-1.5f, -2.5f), new Vector2(3f, -2.5f), new Vector2(3f, -5.6f) }),
                },
                new Map
                {
                    mapName = "Desert Pass",
                    mapSprite = Build.Art("Desert Pass Map", 6f, 3.4f),
                    mapDifficulty = Map.MapDifficulty.INTERMEDIATE,
                    income = 150,
                    BgElemenets = MapBackground("Desert Pass", new Vector3(-6f, 0.5f, 0f),
                        new[] { new Vector2(-9.6f, 3f), new Vector2(0f, 3f), new Vector2(0f, -1f), new Vector2(4f, -1f), new Vector2(4f, -5.6f) },
                        new[] { new Vector2(-9.6f, -3f), new Vector2(-3f, -3f), new Vector2(-3f, -1f), new Vector2(4f, -1f), new Vector2(4f, -5.6f) }),
                },
            };
        }

        // A map's background: the picture of the screen's size, the place the tutorial hand points at (child
        // 0), the paths of waypoints the opponents walk, and the roads (layer 11) where no tower may stand.
        static GameObject MapBackground(string name, Vector3 towerPlace, params Vector2[][] paths)
        {
            // The background is twice ScreenRight wide and 10 tall, placed at z 1.
            SpriteRenderer bg = Build.Sprite(name, null, new Vector3(0f, 0f, 1f), Build.ScreenRight * 2f, 10f);
            Build.Go("TowerPlace", bg.transform, towerPlace);
            ResizeBgToFitScreen resize = bg.gameObject.AddComponent<ResizeBgToFitScreen>();
            resize.spriteRenderer = bg;
            resize.isFitWidth = true;
            // Holds one path object per waypoint list, in the order the lists are passed.
            resize.paths = new GameObject[paths.Length];
            GameObject roads = Build.Go("Roads", bg.transform);
            for (int p = 0; p < paths.Length; p++)
            {
                GameObject path = Build.Go("Path" + (p + 1), bg.transform);
                for (int i = 0; i < paths[p].Length; i++)
                {
                    Vector2 wp = paths[p][i];
                    // Waypoints are named Wp1, Wp2 and so on under their path, in walking order.
                    Build.Go("Wp" + (i + 1), path.transform, new Vector3(wp.x, wp.y, 0f));
                    if (i > 0)
                    {
                        Vector2 from = paths[p][i - 1];
                        // Each road box is centred between two waypoints and is one unit longer
                        // than the segment on each axis, so roads are one unit wide and overlap at
                        // corners. From (-9.6, 1.5) to (-1.5, 1.5), the box sits at (-5.55, 1.5)
                        // and measures 9.1 by 1.
                        GameObject road = Build.Go("Road", roads.transform, (Vector3)((from + wp) / 2f));
                        road.layer = 11;
                        // A segment that two paths share, as in Desert Pass, gets a box from each
                        // path.
                        road.AddComponent<BoxCollider2D>().size = new Vector2(Math.Abs(wp.x - from.x) + 1f, Math.Abs(wp.y - from.y) + 1f);
                    }
                }
                resize.paths[p] = path;
            }
            return bg.gameObject;
        }
    }
}
