/*
 * Wraps one BgmSystem on a child "Bgm" object and checks the user's BGM setting before each
 * playback call. Each call subscribes at once, so the fade starts immediately. Disposing the
 * returned handle does not stop a fade already running.
 */
using UnityEngine;
using System.IO;
using System;
using UniRx;

/*
* 음악을 핸들링 하기 위해 SFX와는 별도로 존재 한다.
* SFX와는 다르게 배경음은 한 부분만 재생하면 되기 때문에 단일로 생성 및 관리 하도록 한다.
*/
public partial class SoundSystem
{
    public class Music
    {
        BgmSystem system;

        public Music(SoundSystem soundSystem)
        {
            var go = new GameObject("Bgm");
            go.transform.parent = soundSystem.host.transform;
            this.system = BgmSystem.Attach(go);
            this.system.Loop = true;
        }

        public bool AllowBGM
        {
            get { return UserProperty.BGM > 0; }
        }

        public float TrackProcess
        {
            get { return system.TrackProcess; }
        }

        public bool Loop
        {
            get {return this.system.Loop; }
            set { this.system.Loop = value; }
        }

        public bool IsPlaying
        {
            get { return this.system.IsPlaying; }
        }

        public float Volumn
        {
            get { return UserProperty.BGM * 0.1f; }
            // Scales the value by 0.1, so 5 becomes 0.5. If a fade or pause is running, the change
            // waits until it ends.
            set { this.system.RequestChangeOptionVolumn(value * 0.1f); }
        }

        /// <summary>
        /// The default duration of 0 switches tracks after a single frame. The same clip is ignored
        /// unless ignoreEqualBgm is false.
        /// </summary>
        public IDisposable Change(string bgmFileName, float duration = 0.0f, bool ignoreEqualBgm = true)
        {
            var bgmClip = Assets.GetMusic(bgmFileName);
            return Change(bgmClip, duration, ignoreEqualBgm);
        }

        public IDisposable Change(AudioClip bgmClip, float duration = 0.0f, bool ignoreEqualBgm = true)
        {
            // When BGM is off, an empty disposable comes back and the current track is left as it
            // is.
            if (!AllowBGM)
            {
                return UniRx.Disposable.Create(() => { });
            }

            return this.system.Crossfading(bgmClip, duration, ignoreEqualBgm).Subscribe();
        }

        public IDisposable Pause(float duration = 0.5f)
        {
            if (!AllowBGM)
            {
                return UniRx.Disposable.Create(() => { });
            }

            return this.system.Pause(duration).DoOnCompleted(() => { }).Subscribe();
        }

        public IDisposable Resume(float duration)
        {
            if (!AllowBGM)
            {
                return UniRx.Disposable.Create(() => { });
            }

            return this.system.Resume(duration).DoOnCompleted(() => { }).Subscribe();
        }
    }
}
