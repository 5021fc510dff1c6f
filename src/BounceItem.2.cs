/*
 * Base behaviour for dropped items that hop sideways from their parent's position and land again.
 * StartDrop launches the DropCoin coroutine, which moves the transform each frame. When the item
 * lands or reaches the battle boundary, the coroutine calls the subclass's AfterDrop.
 */
using System.Collections;
using UnityEngine;

public abstract class BounceItem : MonoBehaviour
{
    protected abstract IEnumerator AfterBounce();
    protected abstract void AfterDrop();

    public void StartDrop()
    {
        dropCoroutine = DropCoin();
        StartCoroutine(dropCoroutine);
    }

    IEnumerator dropCoroutine = null;

    /// <summary>
    /// The drop leaves the loop either when the item falls back down to the parent's height or when
    /// it reaches the battle boundary on its side.
    /// </summary>
    IEnumerator DropCoin()
    {
        // The landing height is the parent's y, captured once; later parent movement is not
        // followed.
        var defPos = transform.parent.transform.position;
        var dropDirection = UnityEngine.Random.value > 0.5f ? 1 : -1;

        // The hop direction picks the boundary that stops it: right for +1, left for -1.
        var spawnBoundaryX = GameHost.GameScreen.BattleBoundary[dropDirection == 1 ? GameScreen.eBoundaryPos.Right : GameScreen.eBoundaryPos.Left].x;

        var coinJumpValue = Random.Range(0.5f, 1.5f);
        var jumpTime = 0.25f;
        var timer = 0f;
        var refTimer = 0f;
        while (transform.position.y - defPos.y >= 0)
        {
            yield return null;
            timer += Time.deltaTime;
            refTimer += Time.deltaTime;

            var currPos = transform.position;
            // Horizontal speed is coinJumpValue units per second; at 1.0, a 16 ms frame moves
            // 0.016.
            currPos.x += (dropDirection * Time.deltaTime) * coinJumpValue;
            // For the first 0.25 s the item rises, lerping toward 1.5 above the landing height
            // with t = refTimer / 0.3.
            if (jumpTime >= 0)
            {
                currPos.y += coinJumpValue * 0.05f;
                currPos.y = Mathf.Lerp(currPos.y, defPos.y + 1.5f, refTimer / 0.3f);
                jumpTime -= Time.deltaTime;
            }
            else
            {
                if (timer >= 0.25f)
                {
                    // Mathf.Lerp clamps t, so once timer reaches 1 s, y snaps to the landing
                    // height.
                    currPos.y = Mathf.Lerp(currPos.y, defPos.y, timer);
                }
            }

            // The boundary is checked before the position is written, so the crossing frame's move
            // is dropped and AfterDrop runs at the last in-bounds spot.
            var target = dropDirection == 1 ? currPos.x >= spawnBoundaryX : currPos.x <= spawnBoundaryX; 

            if (target)
            {
                break;
            }
            
            transform.position = currPos;

            if (jumpTime < 0 && currPos.y <= defPos.y)
            {
                break;
            }
        }
        AfterDrop();
    }
}
