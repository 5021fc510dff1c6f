/*
 * Reports a hit whenever the beast finder returns an array for the x range built from AffectRange
 * around the player's position.
 */
using UnityEngine;

public class ProjectileJudge_CollisionBeast : ProjectileJudge
{
	public override bool ExecuteJudge(ProjectileRes resInfo, ProjectileAttr attr)
	{
		// 플레이어 중심으로 피해 판정 범위 다시 설정
		Vector3 playerPos = attr.Player.transform.position;
		RangeXInfo range = RangeCreator.GetRangeX(eRangePivot.Center, playerPos.x, attr.AffectRange);

		Beast[] beasts = GameHost.BattleBeastGenerator.Finder.FindBeastsInRange(range.StartX, range.EndX);

		if (null != beasts)
		{
			return true;
		}

		return false;
	}
}
