/*
 * Moves an item along a random hop with damped bounces, then runs an overridable hook. Drop falls
 * onto a chosen floor height and ends in AfterDrop, while Bounce rebounds in place and ends in
 * AfterBounce. Both draw their start speeds from the spread range, so SetSpreadMinMax has to be
 * called before either starts.
 */
using System.Collections;
using UnityEngine;

public class BounceItem : MonoBehaviour
{
    const float boundPower = 0.5f;
    Vector2 spreadMax = new Vector2(2f, 3f);
    Vector2 spreadMin = new Vector2(-2f, 2f);

    public void SetSpreadMinMax(Vector2 min, Vector2 max)
    {
        spreadMin = min;
        spreadMax = max;
    }

    public void StartBounce()
    {
        StartCoroutine(Bounce());
    }

    public void StartDrop()
    {
        StartCoroutine(Drop());
    }

    public IEnumerator Drop()
    {
        Vector3 currentPos = transform.position;
        // Scaled by 7.5, the default spread gives x speeds from -15 to 15.
        Vector3 moveForce = new Vector3(Random.Range(spreadMin.x, spreadMax.x), Random.Range(spreadMin.y, spreadMax.y), 0);
        moveForce *= 7.5f;
        float lifeTime = 1.5f + Random.value * 0.75f;
        float upPower = Random.Range(spreadMin.y, spreadMax.y) * boundPower;
        float bouncePower = upPower;

        float bounce = 0.4f + Random.value * 0.1f;
        float groundYPos = GameHost.GameScreen.BattleOffsetLeftBottom.y;
        float groundMaxPos = groundYPos + 4f;
        // Items starting more than 4 units above the battle floor land at a random 0.5 to 4 above
        // it; lower ones land 0.2 above where they started.
        float fakeGround = currentPos.y > groundMaxPos ? Random.Range(groundYPos + 0.5f, groundMaxPos) : currentPos.y + 0.2f;
        float gravity = 9.80f;

        float elapsed = 0;
        while (elapsed < lifeTime)
        {
            Vector3 moveTic = moveForce;
            moveTic.y += upPower;
            transform.position += moveTic * Time.unscaledDeltaTime;
            moveForce.x = Mathf.Lerp(moveForce.x, 0, Time.unscaledDeltaTime);
            // Vertical speed falls by 9.8 squared, about 96, per second.
            upPower -= gravity * gravity * Time.unscaledDeltaTime;

            if (transform.position.y <= fakeGround)
            {
                moveForce.y *= bounce;
                moveForce.x *= bounce * 1.5f;

                // A rebound restarts at bouncePower plus a fifth of the impact speed; bounce then
                // shrinks by 15% and scales bouncePower, so each rebound is lower than the last.
                upPower = bouncePower + (-upPower * 0.2f);

                bounce *= 0.85f;
                bouncePower *= bounce;


                if (upPower < 0.1f)
                {
                    upPower = 0;
                    bounce = 0;

                    yield return new WaitForSeconds(0.5f + Random.value);
                    break;
                }
            }

            elapsed += Time.deltaTime;
            yield return null;
        }

        AfterDrop();
    }

    public IEnumerator Bounce()
    {
        Vector3 moveForce = new Vector3(Random.Range(spreadMin.x, spreadMax.x), Random.Range(spreadMin.y, spreadMax.y), 0);
        moveForce *= boundPower;

        float startUpPower = (3f + Random.value * 3f) * boundPower;
        float upPower = startUpPower;
        float bounce = 0.6f + Random.value * 0.3f;
        float bouncedUpPower = startUpPower * bounce;

        // Here the ground is a speed threshold. With launch 2 and bounce 0.75, upPower rebounds to
        // 1.5 when it reaches -1.6; bounce then squares to 0.5625, so the next threshold is -0.9
        // and the next rebound 0.84375.
        float fakeGround = -startUpPower * 0.8f;

        float gravity = -9.80f;
        while (bouncedUpPower > 0.001f)
        {
            Vector3 moveTic = moveForce;
            moveTic.y += upPower;
            transform.position += moveTic * Time.deltaTime;
            moveForce.x = Mathf.Lerp(moveForce.x, 0, Time.deltaTime);
            upPower += gravity * Time.deltaTime;

            if (upPower <= fakeGround)
            {
                upPower = bouncedUpPower;
                bounce *= bounce;
                fakeGround *= bounce;
                bouncedUpPower *= bounce;
            }

            yield return null;
        }

        var elapsed = 0f;
        while (elapsed < 0.25f)
        {
            elapsed += Time.deltaTime;
            yield return null;
        }

        // Unity runs the returned enumerator as a nested coroutine, so Bounce finishes only when
        // AfterBounce does.
        yield return AfterBounce();
    }

    protected virtual IEnumerator AfterBounce()
    {
        yield return null;
    }

    protected virtual void AfterDrop()
    {

    }

    protected virtual bool DoOnParabolic()
    {
        return false;
    }

    protected virtual bool DoOnStraight()
    {

        return false;
    }

    void OnDestroy()
    {
        StopAllCoroutines();
    }
}
