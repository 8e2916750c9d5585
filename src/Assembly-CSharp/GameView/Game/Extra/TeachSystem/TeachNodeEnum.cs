/*
 * Teaching enums: tutorial types, dialog types, dialog sprites and tutorial groups.
 */
using UnityEngine;

/// <summary>
/// refresh this class when change files below.
/// 1.AllowInput
/// </summary>

public enum Enum_TeachType
{
    None = -1,
    Teach_OpenFenSi = 0,
    Teach_OpenEndless = 1,   
    Teach_UpgradeFensi = 2,
    /// <summary>
    /// Value 3 is skipped, so this is 4 and Teach_RENWU 5; the default is Teach_OpenFenSi (0), not
    /// None (-1).
    /// </summary>
    Teach_OpenXunbao = 4,
    Teach_RENWU = 5,
}

public enum Enum_TeachDialogType
{
    EatEnergy = 0,
    UseSkill,
    Archer,
    AllowInput,
    Boss,
    Revive,
    EndlessInGame,
    AfterJieli,
    DirectReverse,
    AllowInput_Brain,
}

public enum Enum_TeachDialogSprite
{
    DJJX = 0,
    zi1 = 1,
    DJJYXL = 2,
    SFJN = 3,
}

public enum Enum_TeachGroup
{
    UpgradeHero = 0,
    UpgradeEquipment,
    ChangeHero,
    Revive,
    SelectStage,
    SelectEndless,
    UnlockFensi_Account,
    UnlockFensi,
    UnlockFensi_Main,
    UpgradeFensi,
    PassStage,
    UnlockBrain,
    SelectXunbao,
    SelectStage_2nd,
    SystemRENWU
}
