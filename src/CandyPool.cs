/*
 * Pops a candy, makes it return itself to the pool when finished, and starts its drop.
 */
using UnityEngine;

public class CandyPool : PositionObjectPool<ItemCandy>
{
    public override ItemCandy PopObj(Vector2 spawnPos)
    {
        ItemCandy candy = base.PopObj(spawnPos);
        candy.OnFinish = PushObj;
        candy.StartDrop();
        return candy;
    }
}
