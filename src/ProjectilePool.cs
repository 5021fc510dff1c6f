using UnityEngine;

/// <summary>
/// Pool of projectile players that also holds the resource set used to set up each one it hands
/// out.
/// </summary>
public class ProjectilePool : PositionObjectPool<ProjectilePlayer> {
    public ProjectileRes ProjectileRes { get; private set; }

    /// <summary>
    /// The pool and its resource share one factory instance per type, so every pool of the same
    /// type sees later changes to that instance.
    /// </summary>
    public static ProjectilePool CreatePool(eProjectileType type, string poolName, Transform poolParentTrans, short firstCnt, short allocCnt) {
        ProjectilePool pool = generatePool(poolName, poolParentTrans);
        ProjectileRes res = GameHost.ProjectileResFactory[type];

        pool.Initialize(res.ProjectilePrefab, firstCnt, allocCnt);
        pool.InitializeRes(res);

        return pool;
    }

    /// <summary>
    /// Beast pools adjust their own copy of the type's resource for this beast before the prefab
    /// is read, so the prefab passed to Initialize is the beast-specific one.
    /// </summary>
    public static ProjectilePool CreatePoolByBeastID(int beastID, string poolName, Transform poolParentTrans, short firstCnt, short allocCnt) {
        eProjectileType type = GameHost.GameDB.GetProjectileTypeByBeastID(beastID);
        ProjectilePool pool = generatePool(poolName, poolParentTrans);
        ProjectileRes res = GameHost.ProjectileResFactory.GetProjectileResByBeastID(type, beastID);

        // Only beast resources carry per-beast prefab and sound choices, set on this pool's own
        // copy so other beasts of the type keep theirs; skill resources were already adjusted by
        // the factory call above.
        ProjectileRes_Beast tmpRes = res as ProjectileRes_Beast;

        if (tmpRes != null) {
            res = tmpRes = new ProjectileRes_Beast(tmpRes);
            tmpRes.SetProjectilePrefabByBeastID(beastID);
            tmpRes.SetSoundFileNameByBeastID(beastID);
        }

        pool.Initialize(res.ProjectilePrefab, firstCnt, allocCnt);
        pool.InitializeRes(res);

        return pool;
    }

    /// <summary>
    /// Each pool lives on its own empty GameObject under the given parent, so pooled children can
    /// be found through this transform.
    /// </summary>
    static ProjectilePool generatePool(string poolName, Transform poolParentTrans) {
        var parent = GameObjectCreator.MakeEmptyGameObject(poolName, poolParentTrans, Vector2.zero);

        ProjectilePool pool = parent.AddComponent<ProjectilePool>();

        return pool;
    }

    public void InitializeRes(ProjectileRes resInfo) {
        ProjectileRes = resInfo;
    }

    public ProjectilePlayer PopObj(Vector2 spawnPos, ProjectileAttr attr) {
        return PopObj(spawnPos, ProjectileRes, attr);
    }

    /// <summary>
    /// The death handler is added to attr every pop; reusing one attr across pops would push the
    /// same player back once per subscription.
    /// </summary>
    public ProjectilePlayer PopObj(Vector2 spawnPos, ProjectileRes res, ProjectileAttr attr) {
        ProjectilePlayer obj = PopObj(spawnPos);

        attr.OnProjectilePlayerDeath += (player) => PushObj(player);

        // Initialize runs before Play so the player starts with this resource and attribute set.
        obj.Initialize(res, attr);
        obj.Play();

        return obj;
    }

    /// <summary>
    /// Only active children are cleared; inactive ones are already back in the pool. forceClear is
    /// reached by name, so renaming it breaks this silently.
    /// </summary>
    public void ForcePushWholeProjectile() {
        for (int i = 0; i < transform.childCount; i++) {
            var child = transform.GetChild(i);

            if (child.gameObject.activeSelf == false)
                continue;

            child.SendMessage("forceClear");
        }
    }
}
