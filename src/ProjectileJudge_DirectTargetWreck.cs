/*
 * Passes only when the projectile owner's Beast has a target wreck; the owner must carry a Beast
 * component.
 */
using UnityEngine;

public class ProjectileJudge_DirectTargetWreck : ProjectileJudge
{
	public override bool ExecuteJudge(ProjectileRes resInfo, ProjectileAttr attr)
	{
		Beast beast = attr.Owner.GetComponent<Beast>();
		Wreck wreck = beast.TargetWreck;

		if (null == wreck)
		{
			return false;
		}

		return true;
	}
}
