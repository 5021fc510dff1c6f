/*
 * Attacking support unit. Initialize sets its stats and creates its own projectile pool. It
 * registers the shared Spawn and ExitBattle states plus attacker-specific Idle, Move and DoAct
 * states. ExecuteAct looks for a wreck inside the facing-side detection range and, only if one is
 * found, fires a pooled projectile at that wreck's x on lane 3 and plays one of two shot sounds.
 */
using System;
using UnityEngine;

public class SupportFireFlyAttacker : SupportFireBattler
{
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
        StateList.Add(eSupportFireBattlerState.Idle, new SupportFireAttackerState_Idle(this));
        StateList.Add(eSupportFireBattlerState.Move, new SupportFireAttackerState_Move(this));
        StateList.Add(eSupportFireBattlerState.DoAct, new SupportFireAttackerState_ExecuteAct(this));
        StateList.Add(eSupportFireBattlerState.ExitBattle, new SupportFireState_ExitBattle(this));
    }

    private void initializeValues()
    {
        gameDB = GameHost.GameDB;
        // A positive X scale makes FaceDir start as Right.
        transform.localScale = new Vector3(8f, 8f, 8f);
        ExitSpeed = 15f;
        MoveSpeed = 10f;
        ActDetectRange = 16f;
        // Duration comes from GameData rather than a constant. startCoolTime compares against it
        // to end the sortie.
        Duration = GameHost.GameDB.GetSupportFireAttackerDuration();
    }

    private void initializeProjectilePool()
    {
        Transform poolParent = GameHost.Bind.Battle.SupportFireFXPoolParent;
        ProjectilePool = ProjectilePool.CreatePool(eProjectileType.SupportFire_Attacker, "AttackerProjectilePool", poolParent, 3, 1);
    }
    
    public override void ExecuteAct()
    {
        // With no wreck in range nothing is fired and no sound plays.
        Wreck targetWreck = findTarget();
        if (targetWreck != null)
        {
            ProjectileAttr attr = gameDB.GetProjectileAttr(eProjectileType.SupportFire_Attacker);
            setProjectileAttr(attr, targetWreck);
            shootProjectile(attr);
            playShootSFX();
        }
    }

    private Wreck findTarget()
    {
        RangeXInfo beastInfos = MakeActDetectRangeInfo();
        Wreck wreck = GameHost.BattleWreckGenerator.FindWreckInRange(beastInfos.StartX, beastInfos.EndX);

        return wreck;
    }

    private ProjectileAttr setProjectileAttr(ProjectileAttr attr, Wreck targetWreck)
    {
        Vector3 pos = targetWreck.transform.position;
        // Only x is taken from the wreck. The height is replaced by lane 3's y, so the shot always
        // lands on that lane.
        pos.y = GameHost.BattleLaneHandler[3].y;
        attr.TargetPosition = pos;
        return attr;
    }

    private void shootProjectile(ProjectileAttr attr)
    {
        // The projectile leaves from AttackContactor, which must be assigned on the prefab.
        ProjectilePool.PopObj(AttackContactor.transform.position, ProjectilePool.ProjectileRes, attr);
    }

    private void playShootSFX()
    {
        // The int overload of Random.Range excludes its upper bound, so the suffix is 1 or 2 and
        // the path ends in "_01" or "_02".
        string path = "Battle_Support_Attacker_Skill_0" + UnityEngine.Random.Range(1, 3);
        GameHost.PlaySFX(eSFX_Priority.Normal, path);
    }
}
