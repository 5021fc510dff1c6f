/*
 * Fades a newly spawned beast in. Entry paints its sprite an over-bright 3,3,3, and each frame
 * lerps the colour toward gray at an accelerating rate. Exit sets plain gray.
 */
using UnityEngine;

public class BeastStateLobby_Spawn : FSMState
{
    BeastSpirit spirit = null;
    Color spawnColor;
    float fadeSpeed = 3.33f;

    public BeastStateLobby_Spawn(Pawn _owner)
    {
        owner = _owner;
        spirit = (BeastSpirit) _owner;
    }

    public override void Enter()
    {
        spirit.SetLobbyGrid();      // 리얼 그리드를 로비 그리드로 바꿔줌.
        fadeSpeed = 1.0f/2.0f;
        spawnColor = new Color(3,3,3,1);
        spirit.SetSpriteColor(spawnColor);
        spirit.Animator.speed = 1 / Time.timeScale;
    }

    public override void Doing()
    {    
        if (spawnColor.r <= 0.5f) {
            return;
        }

        // 속도 증가.
        fadeSpeed += Time.unscaledDeltaTime * 5;
        // The lerp rate starts at 0.5 and rises by 5 per real second, so the fade quickens;
        // updates stop once red is at or below 0.5.
        spawnColor = Color.Lerp(spawnColor, Color.gray, Time.unscaledDeltaTime * fadeSpeed);
        spirit.SetSpriteColor(spawnColor);
    }

    public override void Exit()
    {
        spirit.SetSpriteColor(Color.gray);
    }
}
