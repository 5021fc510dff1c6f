/*
 * Forwards attack hit events with contact positions, using lowercase message names that differ
 * from BeastAnimationEvent's.
 */
using UnityEngine;

public class BossAnimationEvent : MonoBehaviour
{
    public Transform ContactorA;
    public Transform ContactorB;

    public void Attack1HitEvent()
    {
        transform.SendMessageUpwards("onAttackA", ContactorA.transform.position);
    }

    public void Attack2HitEvent()
    {
        transform.SendMessageUpwards("onAttackB", ContactorB.transform.position);
    }
}
