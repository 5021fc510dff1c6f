/*
 * Keeps one broadcaster per beast so that listeners hear when that beast reaches the next map.
 * Subscribe creates the entry, ArriveNextMap fires it and UnregisterBeast drops it.
 */
using System;
using System.Collections.Generic;

public class BeastArriveNextMap
{
    private Dictionary<Beast,Broadcaster.MIC> onArriveNextMapMics;


    public BeastArriveNextMap()
    {
        this.onArriveNextMapMics = new Dictionary<Beast, Broadcaster.MIC>();
    }


    public Broadcaster this[Beast beast]
    {
        get
        {
            // An unknown beast yields null, so callers need to check the result before subscribing
            // through it.
            if (!this.onArriveNextMapMics.ContainsKey(beast))
            {
                return null;
            }
            return this.onArriveNextMapMics[beast].Broadcaster;
        }
    }


    public void SubscribeWithMapSwapper(Beast beast)
    {
    }


    public void Subscribe(Beast beast, Action listenToBeastArriveNextMap)
    {
        // Once a beast has an entry, later calls are ignored, so only the first listener passed
        // here is attached.
        if (this.onArriveNextMapMics.ContainsKey(beast))
            return;

        Broadcaster.MIC newMic = new Broadcaster.MIC();
        newMic.Broadcaster.Subscribe(listenToBeastArriveNextMap);
        this.onArriveNextMapMics.Add(beast, newMic);
    }


    public void UnregisterBeast(Beast beast)
    {
        if (!this.onArriveNextMapMics.ContainsKey(beast))
            return;

        this.onArriveNextMapMics.Remove(beast);
    }


    public void ArriveNextMap(Beast beast)
    {
        // Beasts that were never subscribed, or were already unregistered, are skipped without
        // error.
        if (!this.onArriveNextMapMics.ContainsKey(beast))
            return;

        this.onArriveNextMapMics[beast].Say();
    }
}
