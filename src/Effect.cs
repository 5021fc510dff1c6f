/*
 * Mixes sound effects over a fixed pool of ten AudioSource slots. Play calls only queue a request.
 * Each LateUpdate first frees slots whose sound has ended, then drains the queue into free slots.
 * When every slot is busy, a request takes the slot with the numerically lowest priority,
 * preferring the longest-playing one, or is dropped if its own priority is numerically lower. Each
 * Play returns an action that stops every slot playing a clip of the same name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/* 
 * 플레이어가 조작하지 않을때 발생하는 SFX도 이펙트에서 재생한다.
 * 왜냐하면 배우들은 구조와 프리팹의 복잡도 때문에 SoundVoice가 붙어있지만 Simple한 UI나 다른 컨텐츠들도
 * 이펙트로 재생되기 떄문
 */

public partial class SoundSystem
{
	public class Effect
	{
        private ProcessingSfxInfo[] fxInfoArray;
        /// <summary>
        /// Starts as true, so AllowSFX is false and no request is queued until this is cleared.
        /// </summary>
        public bool Mute = true; //음소거

		// BIG WARNING:
		// It is best to not go any higher since Android devices can break (stutter) if
		// too many mp3 decoders are being used at a time.
		private readonly int s_maxAudioSourceCount = 10;

        public class RequestedSfxInfo
        {
            public AudioClip Clip;
            public eSFX_Priority Priority;
            public bool Loop;
            public float Delay;
        }

        /// <summary>
        /// soundSystem.host must already be set, because each slot's GameObject is parented under
        /// it.
        /// </summary>
        public Effect(SoundSystem soundSystem)
        {
            fxInfoArray = new ProcessingSfxInfo[s_maxAudioSourceCount];
            for (int I = 0; I < s_maxAudioSourceCount; I++)
            {
                fxInfoArray[I] = new ProcessingSfxInfo();
                GameObject obj = new GameObject("AudioSource" + I);
                obj.transform.parent = soundSystem.host.transform;
                fxInfoArray[I].LinkedAudioSource = obj.AddComponent<AudioSource>();
                fxInfoArray[I].LinkedAudioSource.volume = Volumn;
            }
        }

        public bool AllowSFX
        {
            get
            {
                return Mute == false && UserProperty.SFX > 0;
            }
        }

        /// <summary>
        /// The getter scales the user setting by 0.1, so SFX 7 gives 0.7. The setter applies the
        /// same scaling to every slot.
        /// </summary>
        public float Volumn
		{
			get
			{
				return UserProperty.SFX * 0.1f;
			}

			set
			{
                Array.ForEach(fxInfoArray, e => { e.LinkedAudioSource.volume = value * 0.1f; });
			}
		}

        public Action Play(eSFXType type,string clipPath, float delay = 0.0f, bool loop = false)
        {
            var priority = PriorityBySfxType(type);
            return Play(priority, clipPath, delay, loop);
        }

        public Action Play(eSFXType type, AudioClip clip, float delay = 0.0f, bool loop = false)
        {
            var priority = PriorityBySfxType(type);
            return Play(priority, clip, delay, loop);
        }

        /// <summary>
        /// Returns null when Assets has no clip by that name, so the caller gets no stop action.
        /// </summary>
        public Action Play(eSFX_Priority priority, string name, float delay = 0.0f, bool loop = false)
        {
            AudioClip clip = Assets.GetSFX(name);

            if (null == clip)
            {
                return null;
            }

            return Play(priority, clip, delay, loop);
        }
        
        /// <summary>
        /// The stop action is returned even when the request is skipped. It matches by clip name,
        /// so it also stops other plays of the same clip.
        /// </summary>
        public Action Play(eSFX_Priority priority, AudioClip clip, float delay = 0.0f, bool loop = false)
        {
            Action stop = () =>
            {
                Stop(clip.name);
            };

            if (AllowSFX)
            {
                var request = new RequestedSfxInfo();
                request.Priority = priority;
                request.Clip = clip;
                request.Loop = loop;
                request.Delay = delay;
                this.requestQueue.Enqueue(request);
            }
                
            return stop;            
        }

        Queue<RequestedSfxInfo> requestQueue = new Queue<RequestedSfxInfo>();
        HashSet<string> requestedClipNameSet = new HashSet<string>();
        
        public class ProcessingSfxInfo
        {
            public eSFX_Priority Priority;
            public AudioSource LinkedAudioSource;
            public float ElapsedTime = 0.0f; // 재생 시간
            
            /// <summary>
            /// Reusing a slot: any sound still playing is stopped and the slot reset before the new
            /// clip, loop flag and priority are loaded. A positive Delay uses PlayDelayed.
            /// </summary>
            public void Play(RequestedSfxInfo request)
            {
                if (LinkedAudioSource.isPlaying)
                {
                    Stop();
                }

                Priority = request.Priority;
                LinkedAudioSource.clip = request.Clip;
                LinkedAudioSource.loop = request.Loop;

                if (0.0f < request.Delay)
                {
                    LinkedAudioSource.PlayDelayed(request.Delay);
                }
                else
                {
                    LinkedAudioSource.Play();
                }
            }
            public void Stop()
            {
                LinkedAudioSource.Stop();
                LinkedAudioSource.clip = null;
                Priority = eSFX_Priority.Low;
                ElapsedTime = 0.0f;
            }
        }

        public void LateUpdate()
        {
            // Releasing finished slots first lets this frame's requests reuse them.
            UpdatePlayingSoundState();
            ProcessPlayRequests();
        }
        
        private void UpdatePlayingSoundState()
        {
            foreach (var fxInfo in this.fxInfoArray)
            {
                // Empty slots are skipped. A slot whose clip has finished is cleared the same way
                // Stop does, without calling AudioSource.Stop.
                if (null == fxInfo.LinkedAudioSource.clip) continue;
                if (fxInfo.LinkedAudioSource.isPlaying)
                    fxInfo.ElapsedTime += Time.unscaledDeltaTime;
                else
                {
                    fxInfo.LinkedAudioSource.clip = null;
                    fxInfo.Priority = eSFX_Priority.Low;
                    fxInfo.ElapsedTime = 0.0f;
                }
            }
        }

        private void ProcessPlayRequests()
        {
            // The set is rebuilt every frame. A name is added only when its request actually
            // plays, so a rejected request does not block a later one with the same clip.
            this.requestedClipNameSet.Clear();

            while (requestQueue.Count > 0)
            {
                var request = this.requestQueue.Dequeue();

                // 한 프레임에 동일한 SFX가 여러번 실행되지 않도록 한다.
                if (requestedClipNameSet.Contains(request.Clip.name)) continue;

                // 음원 슬롯을 찾는다. 없다면 우선 순위를 비교 하여 만약 기존 것보다 높다면 변경한다.
                ProcessingSfxInfo lowest = null;
                // The search starts at High with the smallest float, so an occupied slot at High
                // qualifies as the older one on a tie.
                eSFX_Priority lowestPriority = eSFX_Priority.High;
                float lowestBrithTime = float.MinValue;

                ProcessingSfxInfo silent = null;

                foreach (var fx in this.fxInfoArray)
                {
                    if (null == fx.LinkedAudioSource.clip) {
                        silent = fx;
                        break;
                    }

                    // Example: occupied slots with priorities 1, 0, 0 and elapsed times 2.0, 0.5,
                    // 1.5 pick the third slot. A tie goes to the largest ElapsedTime.
                    int fxPriority = (int)fx.Priority, ltPriority = (int)lowestPriority;
                    if (fxPriority < ltPriority)
                    {
                        lowest = fx;
                        lowestPriority = fx.Priority;
                        lowestBrithTime = fx.ElapsedTime;
                    }
                    else if (fxPriority == ltPriority && lowestBrithTime < fx.ElapsedTime)
                    {
                        lowest = fx;
                        lowestBrithTime = fx.ElapsedTime;
                    }
                }
                    
                // 재생 슬롯이 없다면
                if (null == silent)
                {
                    // 우선 순위가 높지 않다면 중지
                    if ((int)lowest.Priority > (int)request.Priority) continue;
                    // A request whose numeric priority is at least the victim's takes that slot. A
                    // rejected request is discarded, not retried.
                    silent = lowest;
                }

                silent.Play(request);
                // Recorded only after playing, so later duplicates in the same frame are skipped.
                this.requestedClipNameSet.Add(request.Clip.name);
            }
        }

        private void Stop(string clipName)
        {
            foreach (var fxInfo in fxInfoArray)
            {
                if (null != fxInfo.LinkedAudioSource.clip && fxInfo.LinkedAudioSource.clip.name == clipName)
                {
                    fxInfo.Stop();
                }
            }
        }

        private eSFX_Priority PriorityBySfxType(eSFXType type)
        {
            var priority = eSFX_Priority.Low;
            switch (type)
            {
                case eSFXType.Battle:
                    priority = eSFX_Priority.Low;
                    break;
                case eSFXType.UI:
                    priority = eSFX_Priority.High;
                    break;
                default:
                    priority = eSFX_Priority.Normal;
                    break;
            }
            return priority;
        }
    }
}
