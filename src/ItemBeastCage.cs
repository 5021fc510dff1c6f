/*
 * Drops a cage to a landing height and frees the beast inside at that spot. DropCage stores the
 * beast and the target and starts Drop. At the end, Drop hides the cage, unlocks the beast's data
 * and calls OnFinish so the pool can take the cage back.
 */
using System;
using System.Collections;
using UnityEngine;

public class ItemBeastCage : MonoBehaviour
{
    public BeastSpirit Beast { get; set; }

    public System.Action<ItemBeastCage> OnFinish;

    public GameObject CageObj;
    public float LandingY { get; set; }
    public ParticleSystem LandingFX;

    public void DropCage(BeastSpirit _beast, Vector2 landingPos)
    {
        this.Beast = _beast;
        this.LandingY = landingPos.y;
        StartCoroutine(Drop());
    }

    IEnumerator Drop()
    {
        Vector2 cagePos = transform.position;
        float currentY = cagePos.y;
        float fallenAccel = 0;

        this.CageObj.SetActive(true);

        while (currentY > LandingY)
        {
            yield return null;

            cagePos = transform.position;
            // The per-frame drop grows by 24 units each second and is not scaled by frame time: at
            // 60 fps the steps are 0.4, 0.8 and 1.2 units.
            fallenAccel += 24f * Time.unscaledDeltaTime;
            cagePos.y -= fallenAccel;
            currentY = cagePos.y;
            transform.position = cagePos;

            while (App.Instance.IsPaused)
            {
                yield return null;
            }
        }

        // The loop can overshoot LandingY within a frame; the position is clamped back to the
        // landing height.
        cagePos.y = LandingY;
        transform.position = cagePos;
        Beast.transform.position = cagePos;
        Beast.gameObject.SetActive(true);
        Beast.SetFaceDir(new Vector3(UnityEngine.Random.value - 0.5f, 0, 0));

        Beast.Animator.SetTrigger("Wakeup");
        // Range with integer bounds excludes the top, so one of three sounds, 1 to 3, plays.
        App.Instance.Sound.Fx.Play(eSFXType.UI, string.Format("Lobby_BeastCreate{0}", UnityEngine.Random.Range(1, 4)), 0f, false);
        
        LandingFX.Play();
        yield return new WaitForSecondsRealtime(0.05f);
        CageObj.SetActive(false);
        Beast.SelfData.IsLock = false;

        yield return new WaitForSecondsRealtime(2.5f);
        OnFinish(this);
    }

    /// <summary>
    /// Stopping and clearing the landing effect lets a reused cage start without old particles.
    /// </summary>
    void OnDisable()
    {
        LandingFX.Stop();
        LandingFX.Clear();
    }
}
