/*
 * Base for projectile hit checks; its coroutines stop when it is disabled or destroyed.
 */
using UnityEngine;

public abstract class ProjectileJudge : MonoBehaviour
{
	public abstract bool ExecuteJudge(ProjectileRes resInfo, ProjectileAttr attr);

	public void AllStop()
	{
		StopAllCoroutines();
	}

	private void OnDisable()
	{
		AllStop();
	}

	private void OnDestroy()
	{
		AllStop();
	}
}
