/*
 * Sinks a wreck 5 units down with growing speed. Then it shows its debris object and sets the
 * animator's DeathEnd flag. Initialize must supply the debris object before the sinking ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WreckCrumble : MonoBehaviour
{
    public Animator Animator;
    private GameObject debrisObj;
    private float crumbleTargetY;

    /// <summary>
    /// Never reset, so a second StartCrumble starts at the speed the first one reached.
    /// </summary>
    private float crumbleSpeed = 0.05f;

    void Start()
    {
        Animator.SetBool("DeathEnd", false);
    }

    public void Initialize(GameObject _debrisObj)
    {
        debrisObj = _debrisObj;
    }

    public void StartCrumble()
    {
        crumbleTargetY = transform.position.y - 5f;
        StartCoroutine(CrumbleEvent());
    }

    private IEnumerator CrumbleEvent()
    {
        while (transform.position.y > crumbleTargetY)
        {
            yield return null;

            Vector3 wreckPos = transform.position;

            // Speed grows by the frame time, so after about 1 second it is near 1.05 units per
            // second.
            crumbleSpeed += Time.deltaTime;
            wreckPos.y -= Time.deltaTime * crumbleSpeed;

            transform.position = wreckPos;
        }

        debrisObj.SetActive(true);
        Animator.SetBool("DeathEnd", true);
    }

    private void OnDestroy()
    {
        StopAllCoroutines();
    }
}
