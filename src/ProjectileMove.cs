/*
 * Base for projectile movement coroutines. Disabling or destroying the component stops all of its
 * coroutines, including any performs it started.
 */
using System.Collections;
using UnityEngine;

public abstract class ProjectileMove : MonoBehaviour
{
    protected bool didAttack = false;

    public abstract IEnumerator ExecuteMove(ProjectileRes resInfo, ProjectileAttr attr);

    public void AllStop()
    {
        StopAllCoroutines();
    }

    void OnDisable()
    {
        AllStop();
    }

    void OnDestroy()
    {
        AllStop();
    }
}
