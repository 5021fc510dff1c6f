/*
 * Plays a particle system and destroys its object after the estimated lifetime, broadcasting
 * OnFinishFX once whether the destruction starts here or elsewhere.
 */
using UnityEngine;

public class FXDestroySelf : MonoBehaviour, IStopImmediately
{
    bool isCallSay;
    ParticleSystem fx;
    Broadcaster.MIC onFinishFXMIC = new Broadcaster.MIC();
    public Broadcaster OnFinishFX { get { return onFinishFXMIC.Broadcaster; } }

    public float Play()
    {
        gameObject.SetActive(true);
        // The ParticleSystem is fetched only here, so Stop needs an earlier Play.
        fx = gameObject.GetComponent<ParticleSystem>();

        fx.Play();

        var lifeTime = getLifeTime();
        if (fx.main.loop == false)
            Invoke("DestroySelf", lifeTime);

        return lifeTime;
    }

    public void Stop()
    {
        var lifeTime = getLifeTime();

        fx.Stop();
        Invoke("DestroySelf", lifeTime);
    }

    public void StopImmediatley()
    {
        // fx is null before Play and after DestroySelf, so in those states this does nothing.
        if (fx != null)
        {
            CancelInvoke();

            fx.Stop();
            fx.Clear();
            DestroySelf();
        }
    }

    private float getLifeTime()
    {
        float duration = fx.main.duration;
        float startLifeTimeMax = fx.main.startLifetime.constantMax;
        float timeScaleRatio = 1 / fx.main.simulationSpeed;
        float totalLifeTime = (duration + startLifeTimeMax) * timeScaleRatio + 0.1f;

        return totalLifeTime;
    }

    private void DestroySelf()
    {
        if (!isCallSay)
        {
            onFinishFXMIC.Say();
            isCallSay = true;
        }
        fx = null;
        Destroy(this.gameObject, 0.1f);
    }

    void OnDestroy()
    {
        // If the object is destroyed without DestroySelf running, listeners still hear the finish
        // here.
        if (!isCallSay)
        {
            onFinishFXMIC.Say();
        }
    }
}
