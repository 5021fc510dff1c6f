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
}
