/*
 * Moves two trail effects from their start points toward a final point, then plays a final effect
 * and reports completion. Play places everything and starts LaunchFinalFX, which turns the trails
 * on a frame later, steers them in and schedules the OnComplete call.
 */
using System.Collections;
using UnityEngine;

public class FXLobbyAutoUnion : MonoBehaviour
{
    public ParticleSystem Burst_FX_A;
    public ParticleSystem Burst_FX_B;
    public ParticleSystem FX_A;
    public ParticleSystem FX_B;
    public ParticleSystem FX_Final;
    const float fxMoveSpeed = 10f;

    public System.Action OnComplete = () => { };

    public void Play(Vector2 a, Vector2 b, Vector2 final)
    {
        FX_A.gameObject.SetActive(false);
        FX_B.gameObject.SetActive(false);

        FX_A.transform.position = a;
        FX_B.transform.position = b;
        Burst_FX_A.transform.position = a;
        Burst_FX_B.transform.position = b;

        StartCoroutine(LaunchFinalFX(final));
    }

    IEnumerator LaunchFinalFX(Vector2 final)
    {
        // The trails are shown and played one frame after Play moved and hid them.
        yield return null;

        FX_A.gameObject.SetActive(true);
        FX_B.gameObject.SetActive(true);

        Burst_FX_A.Play();
        Burst_FX_B.Play();

        FX_A.Play();
        FX_B.Play();

        float dist = 10000;
        // Each frame covers unscaled delta × 10 of the remaining gap, a sixth at 60 fps; the loop
        // ends once the two distances sum to less than 0.5.
        while (dist > 0.5f)
        {
            Vector2 aPos = Vector2.Lerp(FX_A.transform.position, final, Time.unscaledDeltaTime * fxMoveSpeed);
            FX_A.transform.position = aPos;

            Vector2 bPos = Vector2.Lerp(FX_B.transform.position, final, Time.unscaledDeltaTime * fxMoveSpeed);
            FX_B.transform.position = bPos;

            dist = (final - aPos).magnitude + (final - bPos).magnitude;

            yield return null;
        }

        FX_A.Stop();
        FX_B.Stop();

        FX_Final.Play();

        float emitTime = FX_Final.main.duration;
        float lifeTime = FX_Final.main.startLifetime.constantMax;
        float totalLifeTime = emitTime + lifeTime;

        // Completion waits duration plus max start lifetime, for example 1 + 1.5 = 2.5 seconds,
        // counted in scaled time although the movement used unscaled time.
        Invoke("DeactiveSelf", totalLifeTime);
    }

    void DeactiveSelf()
    {
        OnComplete();
    }
}
