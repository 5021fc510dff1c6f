/*
 * Healing support unit. It mirrors the attacker's setup with its own stats, pool and Idle, Move
 * and DoAct states, while sharing Spawn and ExitBattle. Unlike the attacker, ExecuteAct always
 * fires. It fires a pooled projectile in the facing direction toward a random point on lane 2,
 * between one tenth of healShootRange and the full healShootRange away on the facing side.
 */
using UnityEngine;

public class SupportFireFlyHealer : SupportFireBattler
{
    /// <summary>
    /// Maximum horizontal distance of a heal target from the healer. One tenth of it is the minimum
    /// distance.
    /// </summary>
    private float healShootRange;
    private GameData gameDB = null;

    public override void Initialize()
    {
        base.Initialize();
        initializeValues();
        initializeProjectilePool();
    }

    public override void InitializeFSMStates()
    {
        StateList.Add(eSupportFireBattlerState.Spawn, new SupportFireState_Spawn(this));
        StateList.Add(eSupportFireBattlerState.Idle, new SupportFireHealerState_Idle(this));
        StateList.Add(eSupportFireBattlerState.Move, new SupportFireHealerState_Move(this));
        StateList.Add(eSupportFireBattlerState.DoAct, new SupportFireHealerState_ExecuteAct(this));
        StateList.Add(eSupportFireBattlerState.ExitBattle, new SupportFireState_ExitBattle(this));
    }

    private void initializeValues()
    {
        gameDB = GameHost.GameDB;
        transform.localScale = new Vector3(8f, 8f, 8f);
        // The heal detection range is narrower than the attacker's 16.
        ActDetectRange = 10f;
        healShootRange = 20f;
        ExitSpeed = 15f;
        MoveSpeed = 10f;
        Duration = GameHost.GameDB.GetSupportFireHealerDuration();
    }

    private void initializeProjectilePool()
    {
        Transform poolParent = GameHost.Bind.Battle.SupportFireFXPoolParent;
        ProjectilePool = ProjectilePool.CreatePool(eProjectileType.SupportFire_Healer, "HealerProjectilePool", poolParent, 3, 1);
    }

    public override void ExecuteAct()
    {
        // There is no target search here. The Idle and Move states decide when DoAct, and thus
        // this shot, happens.
        ProjectileAttr attr = gameDB.GetProjectileAttr(eProjectileType.SupportFire_Healer);
        setHealProjectile(attr);
        shootHealProjectile(attr);
        playShootSFX();
    }

    private ProjectileAttr setHealProjectile(ProjectileAttr attr)
    {
        // The flight direction and the target side both come from the current facing, so the Move
        // state's SetFaceDir choice decides where the heal goes.
        attr.FireDir = getFireDirByFaceDir();
        attr.TargetPosition = randomTargetPositionByFaceDir(transform.position);
        return attr;
    }
    private Vector2 getFireDirByFaceDir()
    {
        return FaceDir == eSupportFireDir.Right ? Vector2.right : Vector2.left;
    }
    private Vector3 randomTargetPositionByFaceDir(Vector2 healerPos)
    {
        float posX = 0f;
        // Every heal target lies on lane 2's height, whatever the healer's own y is.
        float posY = GameHost.BattleLaneHandler[2].y;
        if (FaceDir == eSupportFireDir.Right)
        {
            // For example, a healer at x 5 facing Right with a range of 20 picks x in [7, 25].
            // Facing Left it picks x in [-15, 3].
            float minRange = healerPos.x + healShootRange * 0.1f;
            float maxRange = healerPos.x + healShootRange;
            posX = UnityEngine.Random.Range(minRange, maxRange);
        }
        else
        {
            float minRange = healerPos.x - (healShootRange);
            float maxRange = healerPos.x - (healShootRange * 0.1f);
            posX = UnityEngine.Random.Range(minRange, maxRange);
        }

        return new Vector3(posX, posY, 0f); 
    }
    private void shootHealProjectile(ProjectileAttr attr)
    {
        // The shot leaves from AttackContactor, which must be assigned on the prefab.
        ProjectilePool.PopObj(AttackContactor.transform.position, ProjectilePool.ProjectileRes, attr);
    }

    private void playShootSFX()
    {
        string path = "Battle_Support_Healer_Skill";
        GameHost.PlaySFX(eSFX_Priority.Normal, path);
    }
}
