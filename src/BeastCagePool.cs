/*
 * Pops a pooled cage and sets its finish callback so the cage pushes itself back when done.
 */
using UnityEngine;
using Debug = System.Diagnostics.Debug;

public class BeastCagePool : PositionObjectPool<ItemBeastCage>
{
    public override ItemBeastCage PopObj(Vector2 spawnPos)
    {
        ItemBeastCage cage = base.PopObj(spawnPos);
        cage.OnFinish = PushObj;
        return cage;
    }
}
