/*
 * Animates the orthographic camera between its starting size and that size plus 3.5 in answer to
 * zoom events. Initialize must run first to capture the camera and its starting size and y. Each
 * zoom coroutine changes size and y by the same step per frame, so the bottom edge of the view
 * stays fixed. Only one zoom runs at a time, and ListenToStageChangeEvent snaps back to the
 * captured values.
 */
using System.Collections;
using UnityEngine;

public class BattleCameraZoomInOut : MonoBehaviour {
    private Camera cameraScript;
    private eZoomState zoomState;
    private float originCamSize;
    private float limitZoomOutCamSize;
    private float originPosY;
    private float limitPosY;
    private float zoomSpeed = 2.5f;

    private enum eZoomState {
        ZoomIn,
        ZoomOut,
    }
    
    private float limitZoomOutCamSizeFactor {
        get {
            return 3.5f;
        }
    }
    /// <summary>
    /// At 2.5 units per second, a full 3.5 zoom takes about 1.4 seconds.
    /// </summary>
    private float zoomVal => Time.deltaTime * zoomSpeed;

    #region 외부 호출 함수
    /// <summary>
    /// 카메라 정보를 초기화한다.
    /// </summary>
    public void Initialize() {
        cameraScript = gameObject.GetComponent<Camera>();

        zoomState = eZoomState.ZoomIn;

        originCamSize = cameraScript.orthographicSize;
        originPosY = transform.position.y;

        limitZoomOutCamSize = originCamSize + limitZoomOutCamSizeFactor;
        limitPosY = originPosY;
        limitPosY += (limitZoomOutCamSize - originCamSize);
    }

    /// <summary>
    /// BattleBeastGenerator의 LateUpdate에 의해 Generator를 따라서 조작을 한다.
    /// </summary>
    public void ListenToBehaviorState(ScorePeriod scorePeriod) {
        // ToZoom_Move zooms in and ToZoom_Attack zooms out; a request that matches the current
        // zoomState is ignored.
        if (scorePeriod.State == eBehaviorState.ToZoom_Move ||
            scorePeriod.State == eBehaviorState.ToZoom_Attack) {
            // 현재 위치에서 zoomIn이 아닐 때만!
            if (scorePeriod.State == eBehaviorState.ToZoom_Move) {
                if (zoomState == eZoomState.ZoomIn) {
                    return;
                }
                
                StartZoomIn();
            }
            else if (scorePeriod.State == eBehaviorState.ToZoom_Attack) {
                if (zoomState == eZoomState.ZoomOut) {
                    return;
                }

                StartZoomOut();
            }
        }
    }

    public void ListenToStageChangeEvent() {
        StopAllCoroutines();

        Vector3 pos = transform.position;
        pos.y = originPosY; 
        transform.position = pos;
        cameraScript.orthographicSize = originCamSize;

        zoomState = eZoomState.ZoomIn;
    }


    /// <summary>
    /// 카메라 오브젝트에 붙어있다.
    /// </summary>
    public void StartZoomOut() {
        StopAllCoroutines();
        StartCoroutine(zoomOut());

        // Set when the animation starts, not when it ends, so a repeated request during the
        // animation is ignored while the opposite one stops it and reverses.
        zoomState = eZoomState.ZoomOut;
    }

    /// <summary>
    /// 카메라 오브젝트에 붙어있다.
    /// </summary>
    public void StartZoomIn() {
        StopAllCoroutines();
        StartCoroutine(zoomIn());

        zoomState = eZoomState.ZoomIn;
    }
    #endregion

    #region 내부용 함수들
    private IEnumerator zoomOut() {
        // Ends on the first frame the size reaches or passes the limit.
        while (cameraScript.orthographicSize < limitZoomOutCamSize) {
            cameraScript.orthographicSize += zoomVal;

            Vector3 pos = transform.position;
            pos.y += zoomVal;
            transform.position = pos;

            yield return null;
        }
    }

    private IEnumerator zoomIn() {
        while (cameraScript.orthographicSize > originCamSize) {
            cameraScript.orthographicSize -= zoomVal;

            Vector3 pos = transform.position;
            pos.y -= zoomVal;
            transform.position = pos;

            yield return null;
        }
    }
    #endregion
}
