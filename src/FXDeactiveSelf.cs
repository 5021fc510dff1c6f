/*
 * Plays a particle system on its own object and switches the object off after its estimated
 * lifetime, broadcasting OnFinishFX first. Play, Emit and Stop cancel pending timers and
 * reschedule DeactiveSelf, while StopImmediatley clears the particles and switches the object off
 * at once.
 */
using System;
using UnityEngine;

public class FXDeactiveSelf : MonoBehaviour, IStopImmediately
{
    ParticleSystem fx;
    System.Action OnPlay;
    bool isInitialized = false;

    Broadcaster.MIC onFinishFXMIC = new Broadcaster.MIC();
    public Broadcaster OnFinishFX { get { return onFinishFXMIC.Broadcaster; } }
    /// <summary>
    /// Reading FX before Awake fetches the ParticleSystem early, and Awake then skips switching the
    /// object off.
    /// </summary>
    public ParticleSystem FX { get { if (isInitialized == false) Initialize(); return fx; } set { fx = value; } }

    void Initialize()
    {
        fx = gameObject.GetComponent<ParticleSystem>();
        isInitialized = true;
    }

    void Awake()
    {
        if (isInitialized == false)
        {
            Initialize();
            this.gameObject.SetActive(false);
        }
    }

    public float Emit(int count)
    {
        gameObject.SetActive(true);
        // Cancelling first drops any deactivation or delayed Play still pending.
        CancelInvoke();

        fx.Emit(count);

        var lifeTime = getLifeTime();
        if (fx.main.loop == false)
            Invoke("DeactiveSelf", lifeTime + 0.5f);

        return lifeTime;
    }

    public float Play()
    {
        gameObject.SetActive(true);
        CancelInvoke();

        fx.Play();

        var lifeTime = getLifeTime();
        if (fx.main.loop == false)
            Invoke("DeactiveSelf", lifeTime + 0.5f);

        if (OnPlay != null)
        {
            OnPlay();
            OnPlay = null;
        }
        return lifeTime;
    }

    public void PlayRandomDelay(float minDelay, float maxDelay, System.Action onPlay)
    {
        gameObject.SetActive(true);

        float delay = UnityEngine.Random.Range(minDelay, maxDelay);

        // The callback runs once on the delayed Play, which clears it afterwards.
        OnPlay += onPlay;

        // Invoke calls methods by name, so renaming Play or DeactiveSelf breaks these timers.
        Invoke("Play", delay);
    }

    public void Stop()
    {
        CancelInvoke();

        fx.Stop();
        var lifeTime = getLifeTime();
        Invoke("DeactiveSelf", lifeTime + 0.5f);
    }

    public void StopImmediatley()
    {
        CancelInvoke();

        fx.Stop();
        fx.Clear();
        DeactiveSelf();
    }

    private float getLifeTime()
    {
        float duration = fx.main.duration;
        float startLifeTimeMax = fx.main.startLifetime.constantMax;
        float timeScaleRatio = 1 / fx.main.simulationSpeed;
        // Example: duration 1, max start lifetime 2 and simulation speed 0.5 give (1 + 2) × 2 +
        // 0.1 = 6.1 seconds.
        float totalLifeTime = (duration + startLifeTimeMax) * timeScaleRatio + 0.1f;

        return totalLifeTime;
    }

    private void DeactiveSelf()
    {
        onFinishFXMIC.Say();
        gameObject.SetActive(false);
    }
}
