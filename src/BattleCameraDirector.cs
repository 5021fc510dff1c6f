/*
 * Pans the camera along x toward positions reported with behavior events. A new event takes over
 * once the last event's hold period has passed, or sooner if it has a higher score.
 * ListenToBehaviorState stores the target, score and deadline, then restarts the single moveCam
 * coroutine, which eases x toward the target at a rising speed. Zoom events are ignored here, and
 * ListenToStageChangeEvent clears everything and snaps back to the start x.
 */
using System.Collections;
using UnityEngine;

public class BattleCameraDirector : MonoBehaviour {
    /** 카메라가 무빙하다가 타겟비스트로 줌인될 떄 사용해줘야 하는 비스트. */
    [HideInInspector] public Beast TargetBeast;

    private BattleCameraZoomInOut battleCamZoomInOut;

    private Transform cameraTrans;

    private Vector3 targetPosition;

    /// <summary>
    /// Time.time before which only an event scoring higher than curBehaviorScore may redirect the
    /// camera.
    /// </summary>
    private float protectTime;

    private int curBehaviorScore;

    /// <summary>
    /// Carried between moves: reset to 0 only when a pan should restart from rest, otherwise a new
    /// pan continues at the current speed.
    /// </summary>
    private float moveSpeed;

    private float accel;

    /// <summary>
    /// moveCam tests an absolute distance, so this is -1 only when the camera starts exactly on its
    /// target.
    /// </summary>
    float currentVector = 1.0f;

    private eBehaviorState recentState = eBehaviorState.ToMove_WreckDestroy; // 가장 최근에 받은 behaviorState

    private void Start() {
        cameraTrans = transform;
        setPositionAtStageStart();
    }

    /// <summary>
    /// 스폰된 비스트 중 한마리라도 화면 오른쪽 끝에 걸리면 call 된다.
    /// </summary>
    public void ListenToBehaviorState(ScorePeriod scorePeriod) {
        //줌인 아웃은 따로 처리한다.
        if (scorePeriod.State == eBehaviorState.ToZoom_Move ||
            scorePeriod.State == eBehaviorState.ToZoom_Attack) {
            return;
        }

        // 프로텍트 시간과 스코어
        if (Time.time >= protectTime) {
            // A changed score restarts the pan from rest; a None event keeps its speed only if the
            // target is to the right and currentVector is positive.
            if (curBehaviorScore != scorePeriod.Score && scorePeriod.State != eBehaviorState.None) {
                // 선형으로 처리할 수 있도록 변경
                moveSpeed = 0f;
            }
            else if(scorePeriod.State == eBehaviorState.None) {
                bool nextPosInfo = (scorePeriod.Position.x - this.transform.position.x) > 0;
                bool isRightSide = currentVector > 0 && nextPosInfo;


                if (!isRightSide) {
                    moveSpeed = 0f;
                }
            }

            protectTime = Time.time + scorePeriod.Period;
            targetPosition = scorePeriod.Position;
            curBehaviorScore = scorePeriod.Score;
            recentState = scorePeriod.State;

            StopAllCoroutines();
            StartCoroutine(moveCam());
        }
        //프로텍트 시간을 지키지 못할 때는 스코어만
        else if (scorePeriod.Score > curBehaviorScore) {
            // 스코어가 변경된 최초에만 
            if (curBehaviorScore != scorePeriod.Score && scorePeriod.State != eBehaviorState.None) {
                // 선형으로 처리할 수 있도록 변경
                moveSpeed = 0f;
            }


            // Only a strictly higher score gets here, e.g. LongAttack (92) can cut into
            // CloseAttack's (90) 4.5 s hold, but Move (50) cannot.
            protectTime = Time.time + scorePeriod.Period;
            targetPosition = scorePeriod.Position;
            curBehaviorScore = scorePeriod.Score;
            recentState = scorePeriod.State;

            StopAllCoroutines();
            StartCoroutine(moveCam());
        }
    }

    private IEnumerator moveCam() {
        Vector3 cameraPos = this.transform.position;
        float dist = Mathf.Abs(targetPosition.x - cameraPos.x);

        currentVector = (dist > 0) ? 1.0f : -1.0f;

        // 최대 속도는 maxSpeed까지만.
        float max = 3f * Time.timeScale;

        accel = 0;

        // Stops within 8 units per second of frame time, about 0.13 at 60 fps.
        while (dist > Time.deltaTime * 8f) {
            accel += Time.deltaTime * 1.5f;
            // accel itself grows each frame, so speed ramps quadratically up to 3 times timeScale;
            // at 60 fps the first frame adds 0.025.
            moveSpeed += accel;
            moveSpeed = Mathf.Min(max, moveSpeed);
            cameraPos = this.transform.position;

            float curPosX = Mathf.Lerp(cameraPos.x, targetPosition.x, Time.deltaTime * moveSpeed);

            cameraPos.x = curPosX;

            // Leaves the camera where it was instead of moving to negative x; moveSpeed is not
            // reset on this path.
            if (cameraPos.x < 0) {
                yield break;
            }

            transform.position = cameraPos;
            dist = Mathf.Abs(targetPosition.x - cameraPos.x);

            yield return null;
        }

        moveSpeed = 0f;
    }

    public void ListenToStageChangeEvent() {
        protectTime = 0f;
        moveSpeed = 0f;
        targetPosition = Vector3.zero;
        targetPosition.z = transform.position.z;
        // With protectTime at 0, the new stage's first event takes the first branch.
        curBehaviorScore = -1;
        recentState = eBehaviorState.ToMove_WreckDestroy;
        setPositionAtStageStart();

        StopAllCoroutines();
    }

    // 1번 레인 화면 구도에 대한 X 시작지점
    public float GetStageStartPositionX() {
        return 0f;
    }

    private void setPositionAtStageStart() {
        if (cameraTrans == null) {
            return;
        }

        Vector3 cameraPos = cameraTrans.position;
        cameraPos.x = GetStageStartPositionX();
        cameraTrans.position = cameraPos;
    }
}
