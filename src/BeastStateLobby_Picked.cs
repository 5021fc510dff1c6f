/*
 * Pops a beast up while it is picked. Entry plays a pick sound, stops the animation and reads the
 * beast's base size. Each frame then grows its scale from 1 to 1.15 times that size. Exit restores
 * the animator, the base size and the stamina gauge.
 */
using UnityEngine;

public class BeastStateLobby_Picked : FSMState
{
    float speedBackup = 0.0f;
    BeastSpirit spirit;
    int process = 0;
    float elapsedSize = 0.0f;
    float defaultSize = 1.0f;
    float popSpeed = 12;

    public BeastStateLobby_Picked(Pawn _owner)
    {
        owner = _owner;
        spirit = (BeastSpirit) _owner;
    }

    public override void Enter()
    {
        spirit.SetDisableAutoFaceMotion();
        // 많이 튀어나온다. 선택되었다~
        App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_BeastPick");

        owner.Animator.enabled = false;
        spirit.MainGauge.SetActiveAlpha();

        defaultSize = GameHost.LobbyRuler.GetBeastSize(spirit.SelfData.ID);
        elapsedSize = 1.0f;
        process = 0;
    }

    public override void Doing()
    {
        if(process == 0) {
            // At popSpeed 12, growing from 1.0 to 1.15 takes about 0.0125 real seconds; after that
            // process stays 1 and the scale holds.
            elapsedSize += (Time.unscaledDeltaTime * popSpeed);
            if (elapsedSize > 1.15f) {
                process = 1;
                elapsedSize = 1.15f;
            }
            spirit.SetBeastSize(elapsedSize * defaultSize);
        }
    }

    public override void Exit()
    {
        owner.Animator.enabled = true;
        spirit.SetBeastSize(defaultSize);
        spirit.SetStaminaGauge();
    }
}
