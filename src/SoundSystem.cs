/*
 * Creation builds the listener, music and effects on this object. Until it runs, LateUpdate does
 * nothing; afterwards LateUpdate drives the effect queue every frame.
 */
using UnityEngine;
using System;

public partial class SoundSystem : MonoBehaviour
{
	private GameObject host;

	public Music Bgm { get; private set; }
	public Effect Fx { get; private set; }

    private Action update = () => {
        // nothing
    };

    public void Creation(App app) 
	{
        this.host = this.gameObject;
        this.host.transform.CreateSimple<AudioListener>();
        this.Bgm = new Music(this);
        this.Fx = new Effect(this);
        this.update = () =>
        {
            this.Fx.LateUpdate();
        };
    }

    void LateUpdate()
    {
        this.update();
    }
}
