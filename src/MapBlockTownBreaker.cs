/*
 * Breaks a town piece once, on the first trigger contact with a Beast-tagged collider, and can be
 * reset through SetNewTown.
 */
using UnityEngine;

public class MapBlockTownBreaker : MonoBehaviour
{
    public MapAgent Agent;
    private bool isBroken;


    private void Awake()
    {
        isBroken = false;
    }

    public void SetNewTown()
    {
        // Cancels a sprite swap that is still pending, so a reset town is not redrawn as destroyed
        // 0.2 seconds later.
        CancelInvoke();
        isBroken = false;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (isBroken)
        {
            return;
        }

        if (other.tag == "Beast")
        {
            isBroken = true;

            Agent.OnBreakTown(transform.position);

            // The destroyed sprite is requested 0.2 seconds after the break effect starts.
            Invoke("RequestChangeSprite", 0.2f);
        }
    }

    private void RequestChangeSprite()
    {
        gameObject.SendMessage("SetDestroySprite", SendMessageOptions.DontRequireReceiver);
    }

    private void OnDestroy()
    {
        CancelInvoke();
    }
}
