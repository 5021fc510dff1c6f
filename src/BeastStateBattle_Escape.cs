/*
 * Moves a beast left off the battle field after force-releasing its skill, then parks it. Each
 * frame, a beast already left of the escape spot stops. One that passes a line a fixed distance
 * left of the camera is snapped to the spot's x. Otherwise the beast steps left at 1.75 times its
 * move speed. While no beast is alive, the camera is also pointed ahead of the escaping beast.
 */
using UnityEngine;

public class BeastStateBattle_Escape : FSMState
{
    private readonly float CAM_HALF_WIDTH_SIZE_BY_WHOLE_SCREEN_RATIO = 30f; // 카메라 Size 30, 와이드화면비율 16,2의 half 인 9 을 나타내는 전체화면 카메라 가로절반크기비율의 약자 
    private readonly float ESCAPE_OFFSET_X = 3f; // 재배치할 위치가 아닌, 소멸 기준점의 기본값

    private Beast beast;
    private Vector3 defaultSpawnSpot;
    private bool isEscapeComplete;
    private Transform battleCamTrans;

    public BeastStateBattle_Escape(Pawn _owner)
    {
        this.owner = _owner;
        this.beast = this.owner as Beast;
        this.battleCamTrans = App.Instance.BattleCamera.transform;
        // The spot is copied once at construction, since Vector3 is a value, so moving EscapeSpot
        // later has no effect.
        this.defaultSpawnSpot = GameHost.Bind.Battle.EscapeSpot.position;
    }

    private float escapeSpeed { get { return this.beast.Stat.MoveSpeed * 1.75f; } }
    
    public override void Enter()
    {
        this.isEscapeComplete = false;
        this.beast.Skill.ForceRelease();
        this.beast.SetFaceDir(Vector3.left);
        this.beast.SetAnimatorByEscapeStart();
        this.beast.SetEnableAutoFaceMotion(true, false);
        if (beast.IsRoleByFlyOrLong == true)
        {
            GameHost.UpdateCameraZoomInOutByEscape(beast);
        }
    }

    public override void Doing()
    {
        if(this.isEscapeComplete)
        {
            return;
        }
        this.escape();
    }

    public override void Exit()
    {
        this.beast.SetDisableAutoFaceMotion();
    }

    private void escape()
    {
        // This is checked first, so a beast already left of the spawn spot is never warped back
        // right onto it.
        if (this.isInDefaultSpawnSpot())
        {
            this.finishEscape();
            return;
        }

        if (this.isInEscapeSpot())
        {
            this.warpDefaultSpawnSpot();
            this.finishEscape();
            return;
        }

        this.move();
        if (GameHost.hasAliveBeast() == false)
        {
            this.behaviorScoreMicSay();
        }
    }


    private bool isInDefaultSpawnSpot()
    {
        float beastX = this.beast.transform.position.x;

        return beastX < this.defaultSpawnSpot.x;
    }

    private bool isInEscapeSpot()
    {
        float beastX = this.beast.transform.position.x;
        float camX = this.battleCamTrans.position.x;
        // With the camera at x 100 the line is 100 − 30 − 3 = 67. Passing it snaps the beast to
        // defaultSpawnSpot.x instead of walking the rest of the way.
        float escapeSpotX = camX - this.CAM_HALF_WIDTH_SIZE_BY_WHOLE_SCREEN_RATIO - this.ESCAPE_OFFSET_X; //카메라Size 10이하 대비 여분의 픽셀크기
        
        return beastX < escapeSpotX;
    }

    private void move()
    {
        Vector3 beastPos = this.beast.transform.position;
        float moveDist = Time.deltaTime * this.escapeSpeed;
        // Vector3.left.x is -1, so x falls by frame time × escapeSpeed. A move speed of 4 gives 7
        // units per second.
        beastPos.x += Vector3.left.x * moveDist; 
        this.beast.transform.position = beastPos;  
    }

    private void behaviorScoreMicSay()
    {
        // The camera target is placed 15 units to the beast's left, ahead of it in its escape
        // direction.
        float weight = -15.0f;
        Vector3 posNotifiable = this.beast.transform.position;
        posNotifiable.x += weight;
        ScorePeriod p = GameHost.BehaviorScore.CameraMoveScorePeriods[eBehaviorState.ToMove_Escape];
        p.Position = posNotifiable;
        this.beast.OnBehaviorScoreMic.Say(p);
    }

    private void warpDefaultSpawnSpot()
    {
        Vector3 beastPos = this.beast.transform.position;
        beastPos.x = this.defaultSpawnSpot.x;
        this.beast.transform.position = beastPos;
    }

    private void finishEscape()
    {
        this.beast.Animator.SetBool("IsMove", false);
        // After this, Doing returns early until the state machine leaves this state.
        this.isEscapeComplete = true;
    }
}
