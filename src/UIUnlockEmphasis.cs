/*
 * Shows a particle effect for two seconds. Play hides it again afterward, while OneTimePlay
 * destroys the object.
 */
using UnityEngine;

public class UIUnlockEmphasis : MonoBehaviour
{
    public ParticleSystem FX;

    public void Play()
    {
        gameObject.SetActive(true);

        FX.Play();

        // Cancelling pending invokes makes a repeated Play restart the two-second timer.
        CancelInvoke();
        Invoke("Stop", 2.0f);
    }

    public void Stop()
    {
        FX.Clear();
        gameObject.SetActive(false);
    }

    // one time
    public void OneTimePlay()
    {
        gameObject.SetActive(true);

        FX.Play();

        Invoke("OnFinishOneTime", 2.0f);
    }

    void OnFinishOneTime()
    {
        // self destroy
        Destroy(gameObject);
    }
}
