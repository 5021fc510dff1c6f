/*
 * Owns the two flying support units and reacts to the three support-fire buttons. Initialize must
 * run first: it instantiates the healer and attacker prefabs, builds their FSMs in Spawn and hides
 * them. PrepareSupportFire then wires button 1 to a one-off drop-fire projectile, button 2 to
 * sending in the healer and button 3 to sending in the attacker. ListenToStageChangeEvent resets
 * or removes any active unit when the stage changes.
 */
using UnityEngine;
using System;

public class SupportFireHandler
{
    private SupportFireFlyHealer flyHealer;
    private SupportFireFlyAttacker flyAttacker;
    /// <summary>
    /// Index 0 is the healer and index 1 is the attacker. Only ListenToStageChangeEvent walks this
    /// array.
    /// </summary>
    private SupportFireBattler[] battlers;
    public float DropFireAffect { get; private set; }
    public int DropFireAffectCount { get; private set; }
    public float DropFireAffectPeriod { get; private set; }

    public void Initialize()
    {
        battlers = new SupportFireBattler[2];

        SupportFireBattler battler = createSupportFireBattler(App.Instance.FXElements.SupportFireFlyHealer.gameObject, eSupportFireBattlerState.Spawn);
        flyHealer = battler as SupportFireFlyHealer;
        battlers[0] = flyHealer;

        battler = createSupportFireBattler(App.Instance.FXElements.SupportFireFlyAttacker.gameObject, eSupportFireBattlerState.Spawn);
        flyAttacker = battler as SupportFireFlyAttacker;
        battlers[1] = flyAttacker;

        // These drop-fire values are only stored and exposed here.
        DropFireAffect = 1f;
        DropFireAffectCount = 4;
        DropFireAffectPeriod = 0.4f;
    }

    public void PrepareSupportFire()
    {
        UISupportFires uiSupporters = GameHost.Bind.Battle.UISupportFires;
        // The button 2 and 3 handlers use flyHealer and flyAttacker, so Initialize must have run
        // before these buttons can fire.
        uiSupporters.OnClickSupportFire1Broadcaster.Subscribe(ListenToSupportFire1ButtonEvent);
        uiSupporters.OnClickSupportFire2Broadcaster.Subscribe(ListenToSupportFire2ButtonEvent);
        uiSupporters.OnClickSupportFire3Broadcaster.Subscribe(ListenToSupportFire3ButtonEvent);
    }

    public void ListenToStageChangeEvent()
    {
        for (int i = 0; i < battlers.Length; i++)
        {
            // Inactive units are skipped. A unit already heading out is finished off and hidden,
            // and any other active unit is pulled back to its spawn point in Spawn.
            if (battlers[i].IsActivate)
            {
                if (battlers[i].CurrentState == eSupportFireBattlerState.ExitBattle)
                {
                    battlers[i].ExitTheBattle();
                }
                else
                {
                    battlers[i].SetStageChangeStatus();
                }
            }
        }
    }

    public void ListenToSupportFire1ButtonEvent()
    {
        Camera battleCamera = App.Instance.BattleCamera;

        float camHeight = battleCamera.orthographicSize;
        // boardHeight is three quarters of the orthographic half-height, so the projectile starts
        // above the top screen edge, which lies at camera y + camHeight.
        float boardHeight = camHeight * 0.75f;

        // 0.55 of the world width puts the start just past the left edge, which lies at 0.5. For
        // example, camera (0, 0), size 10 and width 40 give a start of (-22, 17.5) and a target x
        // of -22 + 25 = 3 on lane 3.
        float spawnPosX = battleCamera.transform.position.x - GameHost.GameScreen.BattleWorldWidth * 0.55f;
        float spawnPosY = battleCamera.transform.position.y + camHeight + boardHeight;

        float targetPosY = GameHost.BattleLaneHandler[3].y;

        ProjectileRes projectileRes = GameHost.ProjectileResFactory[eProjectileType.SupportFire_DropFire];
        // The drop-fire projectile is instantiated fresh instead of pooled. Its death callback in
        // getDropFireProjectileAttr destroys it.
        ProjectilePlayer projectilePlayer = GameObjectCreator.Instantiate<ProjectilePlayer>(projectileRes.ProjectilePrefab.gameObject, new Vector3(spawnPosX, spawnPosY, 0f));
        ProjectileAttr attr = getDropFireProjectileAttr(projectilePlayer, spawnPosX + 25f, targetPosY);
        projectilePlayer.Initialize(projectileRes, attr);
        projectilePlayer.Play();
        GameHost.PlaySFX(eSFX_Priority.Normal, "Battle_Support_Dropfire");
    }

    public void ListenToSupportFire2ButtonEvent()
    {
        flyHealer.EnterTheBattle();
        // The buff icon uses the unit's Duration, the same value its cooldown coroutine waits for.
        GameHost.Bind.Battle.BuffIconHandler.ActiveBuffIcon(eBuffIconType.SupportFire_Healer, flyHealer.Duration);
        GameHost.PlaySFX(eSFX_Priority.Normal, "Battle_Support_Healer");
    }

    public void ListenToSupportFire3ButtonEvent()
    {
        flyAttacker.EnterTheBattle();
        GameHost.Bind.Battle.BuffIconHandler.ActiveBuffIcon(eBuffIconType.SupportFire_Attacker, flyAttacker.Duration);
        GameHost.PlaySFX(eSFX_Priority.Normal, "Battle_Support_Attacker");
    }

    private SupportFireBattler createSupportFireBattler(GameObject prefab, eSupportFireBattlerState state)
    {
        // The steps run in a fixed order. Initialize sets the Animator that Spawn.Enter uses,
        // InitializeFSMStates fills StateList, and only then can InitializeState look up Spawn.
        GameObject battlerObj = GameObjectCreator.Instantiate(prefab, Vector3.zero, GameHost.Bind.Battle.SupportFireBattlerTrans);
        SupportFireBattler battler = battlerObj.GetComponent<SupportFireBattler>();
        battler.Initialize();
        battler.InitializeFSMStates();
        battler.InitializeState(state);

        // The unit is hidden until its button calls EnterTheBattle.
        battler.gameObject.SetActive(false);

        return battler;
    }

    private ProjectileAttr getDropFireProjectileAttr(ProjectilePlayer player, float targetPosX, float targetPosY)
    {
        // The projectile's default attributes come from GameData. Player, the target and the death
        // callback are then set for this one shot.
        ProjectileAttr attr = GameHost.GameDB.GetProjectileAttr(eProjectileType.SupportFire_DropFire);

        attr.Player = player;
        attr.TargetPosition = new Vector3(targetPosX, targetPosY, 0f);
        attr.OnProjectilePlayerDeath = (projectilePlayer) =>
        {
            GameObject.Destroy(projectilePlayer.gameObject);
        };

        return attr;
    }
}
