/// <summary>
/// Enumerations of game choices and events, none with explicit values: each member's number is its
/// position from zero, so inserting or reordering a member renumbers every member after it, and a
/// default value is the first member.
/// </summary>
public enum TowerTypes
{
    ARCHER,
    CANNON,
    ICE,
    ZEUS,
    MAGIC,
    LIGHTNING,
    BOOMERANG,
    WHIRLWIND,
    ZEPPLIN,
    TRAP,
    CHAOS,
    HELPER,
    FARM,
}

/// <summary>
/// The order here differs from TowerTypes, so members with the same name have different numbers:
/// ZEUS is 3 there, but Zeus is 4 here.
/// </summary>
public enum Bonus
{
    Archer,
    Cannon,
    Boomerang,
    Lightning,
    Zeus,
    Zeppelin,
    Trap,
    Whirlwind,
    Life,
    MegaLife,
    QuickStart,
    MegaQuickStart,
}

public enum GameElementsPanels
{
    TOWERSPLANEL,
    TOWERATTIRIBUTESPANEL,
    TOWERINFO,
}

public enum InGameSounds
{
    AMBIANCE,
    AMBIANCEEFFECT,
    TOWERBUILD,
    TOWERDESTROY,
    BONUS,
    WARNING,
    INCOMINGMENU,
}

public enum UISOUNDTYPES
{
    BUTTONCLICK,
    WHEELBUTTONCLICK,
    MAINMENUMARKET,
    MAINMENUTOWERS,
    TRAINMARKET,
}

public enum TOWERSOUNDTYPES
{
    ARCHERSHOOT,
    CANNONSHOOT,
    ICESHOOT,
    ZEUSSHOOT,
    BOOMERANGSHOOT,
    LIGHTNINGSHOOT,
    ZEPPLINESHOOT,
    CHAOSSHOOT,
    TRAPEXPLODE,
    HAMMERSHOOT,
}

public enum OPPONENTSOUNDTYPES
{
    GETHIT,
    BOSSDEATH,
    BOSSVOICE,
}

public enum BgSoundTypes
{
    MENUBGMUSIC,
    INGAMEBGMUSIC,
    AMBIENCE,
}

public enum MarketItems
{
    pack1,
    pack2,
    pack3,
    pack4,
    restore,
    tdnoads,
}

/// <summary>
/// NONE takes 0 here, so Pack1 is 1 while MarketItems.pack1 is 0, and converting between the two by
/// number needs a shift of one.
/// </summary>
public enum MarketButtonEvents
{
    NONE,
    Pack1,
    Pack2,
    Pack3,
    Pack4,
    Noads,
    RestorePurchase,
}

public enum MainMenuButtonEvents
{
    NONE,
    Market,
    MarketBack,
    SelectLevel,
    SelectBonus,
    Play,
    LoadButton,
    BackFromSelectLevel,
    BackFromSelectBonus,
    PurchaseTower,
    Towers,
    TowersNext,
    TowersPrev,
    TowersBack,
    TowersNextUpgrade,
    TowersPrevUpgrade,
    SoundButton,
    MusicButton,
}

public enum LANGUAGES
{
    ENG,
    TR,
}
