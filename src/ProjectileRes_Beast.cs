/*
 * Base for beast normal-attack resources, adding per-beast prefab and sound choice on top of the
 * defaults that subclass constructors set. The pool copies the factory's instance with the copy
 * constructor before calling these setters, so the shared instance keeps its defaults.
 */
using UnityEngine;

public class ProjectileRes_Beast : ProjectileRes {
	public ProjectileRes_Beast() : base() {
	}

	public ProjectileRes_Beast( ProjectileRes resInfo ) : base( resInfo ) {
	}
	
	/// <summary>
	/// Replaces the list reference outright; the previous list object is left as it was.
	/// </summary>
	public void SetSoundFileNameByBeastID( int beastID )
	{
		SoundFileNames = GameHost.BeastSound.GetNormalAttackHitSFXName( beastID );
	}

	public void SetProjectilePrefabByBeastID( int beastID ) {
		var elements = App.Instance.ProjectilePlayerElements;

		// Covers the same IDs as the factory's normal-type table, for example 1000040 gives Fire
		// there and the Long_Fire prefab here. An unlisted ID keeps the current prefab.
		switch(beastID){
			case 1000030:
			case 1000031:				
				ProjectilePrefab = elements.ProjectilePlayer_Beast_Fly_Poison;				
				break;
			case 1000040:
			case 1000041:				
				ProjectilePrefab = elements.ProjectilePlayer_Beast_Long_Fire;				
				break;
			case 1000060:
			case 1000061:				
				ProjectilePrefab = elements.ProjectilePlayer_Beast_Fly_Energy;				
				break;
			case 1000080:
			case 1000081:				
				ProjectilePrefab = elements.ProjectilePlayer_Beast_Long_Normal;				
				break;
			case 1000110:
			case 1000111:				
				ProjectilePrefab = elements.ProjectilePlayer_Beast_Long_Wind;				
				break;
			case 1000120:
			case 1000121:				
				ProjectilePrefab = elements.ProjectilePlayer_Beast_Fly_Energy;				
				break;
			case 1000150:
			case 1000151:				
				ProjectilePrefab = elements.ProjectilePlayer_Beast_Fly_Poison;				
				break;
			case 1000160:
			case 1000161:				
				ProjectilePrefab = elements.ProjectilePlayer_Beast_Long_Normal;				
				break;
			case 1000190:
			case 1000191:				
				ProjectilePrefab = elements.ProjectilePlayer_Beast_Fly_Fire;				
				break;
			case 1000200:		
				ProjectilePrefab = elements.ProjectilePlayer_Beast_Long_Laser;
				break;
			case 1000201:
				ProjectilePrefab = elements.ProjectilePlayer_Beast_Long_Laser2;
				break;
		}
	}
}
