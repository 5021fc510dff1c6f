using UnityEngine;

public class BattleBuffInfos {
    public bool IsOnOffensePowerUpWhole
    {
        get;
        set;
    }

    public bool IsOnAttackGoldUpWhole
    {
        get;
        set;
    }

    /// <summary>
    /// The skill value of the beast whose whole-team buff is on; every beast takes it.
    /// </summary>
    public float OffensePowerUpWholeConstant
    {
        get;
        set;
    }

    public float AttackGoldUpWholeConstant
    {
        get;
        set;
    }
}
