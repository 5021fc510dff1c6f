/*
 * Plays background music on two AudioSources so that one track can fade in while the other fades
 * out. main is the audible source and sub is the outgoing one, and Swap exchanges their roles
 * before each crossfade. Pause, Resume and Crossfading return cold observables that start a
 * coroutine when subscribed, then emit once and complete when the fade ends. currentStatus decides
 * which request runs. A volume change that arrives mid-fade waits in requestQueue until the
 * running coroutine finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

public partial class SoundSystem
{
	public class BgmSystem : MonoBehaviour
	{
		public AudioSource BgmSourceOne;
		public AudioSource BgmSourceTwo;

        AudioSource main;
        AudioSource sub;

        /// <summary>
        /// Attach sets this to Playing. The coroutines switch it to Pausing or Crossfading while
        /// they run and back to Playing when they finish.
        /// </summary>
        status currentStatus;

        /// <summary>
        /// Holds at most one action, because RequestChangeOptionVolumn clears the queue before it
        /// enqueues. The end of each coroutine dequeues that action and runs it.
        /// </summary>
        Queue<Action> requestQueue = new Queue<Action>();

        float volumn = 1.0f;

        public float TrackProcess {
            get
            {
                // Fraction of the current clip already played; for example, 30 s into a 120 s clip
                // gives 0.25.
                float totalTime     = this.main.clip.length;
                var processTime     = this.main.time;

                return processTime / totalTime;
            }
        }

        public bool Loop
        {
            get
            {
                return this.main.loop;
            }
            set
            {
                this.main.loop = value;
            }
        }


        public bool IsPlaying
        {
            get
            {
                return this.main.isPlaying;
            }
        }

        /// <summary>
        /// Builds two child sources: "one" at the current volumn and "two" silent, so the first
        /// crossfade starts from one audible source.
        /// </summary>
        static public BgmSystem Attach(GameObject host)
        {
            Func<string, Transform, float, AudioSource> 
            create = (name, parent, volumn) =>
            {
                var source	    = UnityExtensions.CreateSimple<AudioSource>(name);
                
                source.transform.parent	= parent;
                source.loop                 = true;
                source.volume               = volumn;

                return source;
            };

            var system      = host.AddComponent<BgmSystem>();
            system.main     = 
            system.BgmSourceOne	= create("one", system.transform, system.volumn);            
            system.sub      = 
            system.BgmSourceTwo	= create("two", system.transform, 0.0f);                        
            system.currentStatus	= status.Playing;
            return system;
        }

        /// <summary>
        /// Unpauses first, so a paused track that becomes sub is heard again and can fade out
        /// instead of staying silent.
        /// </summary>
        void Swap()
        {
            // if pausing 
            if (status.Pausing == currentStatus)
            {
                main.UnPause();
                currentStatus = status.Playing;
            }

            if (main == BgmSourceOne)
            {
                main    = BgmSourceTwo;
                sub     = BgmSourceOne;
            }
            else
            {
                main    = BgmSourceOne;
                sub     = BgmSourceTwo;
            }            
        }

        /// <summary>
        /// A pause only starts from Playing. During a crossfade or an existing pause, the
        /// observable completes at once without pausing.
        /// </summary>
        public IObservable<Unit> Pause(float duration = 0.5f)
        {
            var waiting = Observable.Create<Unit>
            (
                observer =>
                {
                    // 명시적으로 현재 진행 중인 작업들을 종료시키지 않는한 코루틴은 GameObject가 존재하는 한 계속 동작 한다.
                    if (status.Playing == currentStatus)
                    {
                        StartCoroutine(
                            pausing(duration, () => {
                                observer.OnNext(Unit.Default);
                                observer.OnCompleted();
                            })
                        );
                    }

                    // 그게 아니라면 즉시 완료 처리
                    else {
                        observer.OnNext(Unit.Default);
                        observer.OnCompleted();
                    }

                    return Disposable.Create(() => { });
                }
            );

            return waiting;
        }

        public IObservable<Unit> Resume(float duration = 0.5f)
        {
            var waiting = Observable.Create<Unit>
            (
                observer =>
                {
                    // if it's not on pausing.
                    if (status.Pausing != currentStatus) 
                    {
                        observer.OnNext(Unit.Default);
                        observer.OnCompleted();
                        return Disposable.Create(() => { });
                    }

                    StartCoroutine(
                        resuming(duration, () => {
                            observer.OnNext(Unit.Default);
                            observer.OnCompleted();
                        })
                    );

                    return Disposable.Create(() => { });
                }
            );

            return waiting;
        }

		public IObservable<Unit> Crossfading(AudioClip clip, float duration, bool ignoreEqualBgm)
        {
            var waiting = Observable.Create<Unit>
            (
                observer =>
                {
                    // 교체할 BGM이 현재 재생 중인 BGM과 동일한 경우 무시 한다.
                    if (ignoreEqualBgm && null != this.main.clip && this.main.clip.Equals(clip))
                    {
                        observer.OnNext(Unit.Default);
                        observer.OnCompleted();
                        return Disposable.Create(() => { });
                    }

                    // Swap must run before the coroutine, because crossfading loads the new clip
                    // into main and fades out whatever is now sub.
                    Swap();

                    StartCoroutine(
                        crossfading(clip, duration, () => {
                            observer.OnNext(Unit.Default);
                            observer.OnCompleted();
                        })
                    );
                    return Disposable.Create(() => { });
                }
            );

            return waiting;
        }

        /// <summary>
        /// Raises main from 0 toward volumn while sub falls linearly from its starting volume. Both
        /// follow the same unscaled elapsed time, so timeScale does not affect the fade. For
        /// example, with duration 2, volumn 1 and sub at 0.6, after 0.5 s main is 0.25 and sub is
        /// 0.45. A zero duration makes the ratio infinite and ends the fade after one frame.
        /// </summary>
        IEnumerator crossfading(AudioClip clip, float duration, Action completed)
        {
            this.main.volume = 0.0f;
            var subVolume = this.sub.volume;
            var lastTime = 0.0f;
            this.currentStatus = status.Crossfading;

            this.main.clip = clip;

            if (null != this.main.clip)
            {
                this.main.Play();
            }

            while (this.sub.volume > 0.0f)
            {
                lastTime += Time.unscaledDeltaTime;
                this.main.volume = this.volumn * (lastTime / duration);
                this.sub.volume = subVolume - subVolume * (lastTime / duration);
                yield return null;
            }

            this.currentStatus = status.Playing;
            this.main.volume = this.volumn;
            this.sub.volume = 0.0f;

            if (this.requestQueue.Count > 0)
            {
                this.requestQueue.Dequeue().Invoke();
            }

            completed();
        }

        IEnumerator pausing(float duration, Action completed)
        {
            this.currentStatus          = status.Pausing;

            var startVolume = this.main.volume;
            float lastTime  = 0.0f;

            // A duration of 0.01 s or less skips the fade and pauses at once.
            if (0.01f < duration)
            {
                while (0.0f < this.main.volume)
                {
                    lastTime        += Time.unscaledDeltaTime;
                    this.main.volume = startVolume - startVolume * (lastTime / duration);
                    yield return null;
                }
            }

            this.main.Pause();
            // Restoring the volume after the pause keeps the source at its real level. If Swap
            // later makes it sub, crossfading reads that level as the fade-out start.
            this.main.volume = startVolume;

            if (this.requestQueue.Count > 0)
            {
                this.requestQueue.Dequeue().Invoke();
            }

            completed();
        }
        
        /// <summary>
        /// Unpauses, then fades main from 0 up to volumn. With duration 0.5 and volumn 0.8, the
        /// volume is 0.4 after 0.25 s. If volumn is 0, the loop is skipped.
        /// </summary>
        IEnumerator resuming(float duration, Action completed)
        {
            this.main.UnPause();
            this.main.volume = 0.0f;
            var lastTime = 0.0f;

            while (this.main.volume < this.volumn)
            {
                lastTime += Time.unscaledDeltaTime;
                this.main.volume = this.volumn * (lastTime / duration);
                yield return null;
            }

            this.currentStatus = status.Playing;
            this.main.volume = this.volumn;

            if (this.requestQueue.Count > 0)
            {
                this.requestQueue.Dequeue().Invoke();
            }

            completed();
        }

        enum status
        {
            Playing,
            Pausing,
            Crossfading,
        }

        /// <summary>
        /// Keeps only the newest pending change. While a fade runs, its ramp would overwrite a
        /// direct set, so the change is deferred. The stored volumn still updates at once, so a
        /// fade-in already running ramps toward the new value.
        /// </summary>
        public void RequestChangeOptionVolumn(float volumn)
        {
            this.requestQueue.Clear();

            this.volumn = volumn;
            if (status.Playing == this.currentStatus)
            {
                this.main.volume = this.volumn;
            }
            else
            {
                this.requestQueue.Enqueue(() => { this.main.volume = this.volumn; });
            }
        }
    }
}
