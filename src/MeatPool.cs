/*
 * Pops meat items, wires their OnFinish back to PushObj so finished items return to the pool, then
 * starts their drop.
 */
using UnityEngine;

public class MeatPool : PositionObjectPool<ItemMeat>
{
    public override ItemMeat PopObj(Vector2 spawnPos)
    {
        var obj = base.PopObj(spawnPos);
        obj.OnFinish = PushObj;
        obj.StartDrop();
        return obj;
    }
}
