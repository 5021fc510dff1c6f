/*
 * Runs callbacks added through RegistActor whenever this GameObject is enabled or disabled.
 */
using System;
using UnityEngine;

public class UIGOActiveActor : MonoBehaviour
{
    /// <summary>
    /// Empty starting delegates keep the calls below from hitting null.
    /// </summary>
    private Action onEnable    = () => { };
    private Action onDisable   = () => { };

    public void RegistActor(Action enable, Action disable)
    {
        onEnable += enable;
        onDisable += disable;
    }

    void OnEnable()
    {
        onEnable();
    }

    void OnDisable()
    {
        onDisable();
    }
}
