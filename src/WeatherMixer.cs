/*
 * Rolls a random sky, cloud and weather each time the stage's time of day changes, and shows only
 * the matching sprite and particle objects. The chosen particles' start colors are tinted toward
 * the scene's ambient light, and the sun flares that fit the time are shown. Start builds the
 * lookup dictionaries, records every particle system's original start color, subscribes to the
 * time broadcaster and applies the current time once. OnDestroy invokes canceler to undo the
 * subscriptions. Tints always blend from the recorded originals, so repeated changes do not stack.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class WeatherMixer : MonoBehaviour {

	public enum FlareState {
		DependStageTime = 0,
		AlwaysOn,
	}
	public enum Sky {
		A,
		B,
		C,
	}
	/// <summary>
	/// FoulA and FoulB share their numeric values with the Weather members of the same name;
	/// SetRefreshEnvironment relies on this when it casts.
	/// </summary>
	public enum Cloud
	{
		NoCloud,
		FoulA,
		FoulB,
		C,
		D,
    }
    public enum Weather
    {
        Clear,
        FoulA,
        FoulB,
        C,
        D,
        E,
        F,
    }

    [Serializable]
    public class FlareInfo
    {
		public FlareState Condition;
		public TimeColorChanger.eDayTime ActiveTime;
        public LensFlare Sun;
    }

    [Serializable]
    public class WeatherInfo
    {
        public ParticleSystem FX;
		[Header("기상 효과가 새벽 주변광 영향을 얼마나 받는가? (0 ~ 1)")]
		public float DaybreakBreed;
		[Header("기상 효과가 낮 주변광 영향을 얼마나 받는가? (0 ~ 1)")]
		public float NoonTimeBreed;
		[Header("기상 효과가 저녁 주변광 영향을 얼마나 받는가? (0 ~ 1)")]
		public float DuskBreed;

    }

	[Header("태양 효과 및 플레어 발동 조건 설정. 렌즈 플레어")]
	public List<FlareInfo> SunInfo;

    [Space(10)]
    [Header("하늘 상태")]
    public SpriteRenderer SkyA;
    public SpriteRenderer SkyB;
    public SpriteRenderer SkyC;

    [Space(10)]
    [Header("구름 상태. 파티클")]
    public ParticleSystem CloudyFoulA;
    public ParticleSystem CloudyFoulB;
    public ParticleSystem CloudyC;
    public ParticleSystem CloudyD;

    [Space(10)]
    [Header("기상 상태(먼지, 비, 눈). A,B 는 구름 A,B 와 각각 짝을 이룸. 파티클")]
    public WeatherInfo WeatherFoulA;
    public WeatherInfo WeatherFoulB;
    public WeatherInfo WeatherC;
    public WeatherInfo WeatherD;
    public WeatherInfo WeatherE;
    public WeatherInfo WeatherF;
	[Header("구름 색상이 주변광 영향을 얼마나 받는가? (0 ~ 1)")]
	public float CloudAmbientColorBreed = 0.75f;


	public Sky StateSky
	{
		get;
		set;
	}
	public Cloud StateCloud
	{
		get;
		set;
	}
	public Weather StateWeather
	{
		get;
		set;
	}
	
	Dictionary<Sky, SpriteRenderer> skyDic = new Dictionary<Sky, SpriteRenderer>();
	Dictionary<Cloud, ParticleSystem> cloudDic = new Dictionary<Cloud, ParticleSystem>();
	Dictionary<Weather, WeatherInfo> weatherDic = new Dictionary<Weather, WeatherInfo>();

	Dictionary<Cloud, ParticleColor> cloudDefColorDic = new Dictionary<Cloud, ParticleColor>();
	Dictionary<Weather, ParticleColor> weatherDefColorDic = new Dictionary<Weather, ParticleColor>();

	/// <summary>
	/// Starts as an empty delegate, so OnDestroy can invoke it even if Start never ran.
	/// </summary>
	Action canceler = delegate { };
	void Start()
	{
		// 하늘
		{
			skyDic.Add(Sky.A, SkyA);
			skyDic.Add(Sky.B, SkyB);
			// SkyC is optional, so the sky dictionary holds two or three entries, which changes
			// the odds in SetRefreshEnvironment.
			if (SkyC != null)
			{
				skyDic.Add(Sky.C, SkyC);
			}
		}
		// 구름
		{
			// NoCloud maps to null, which the FX methods treat as nothing to show. It is skipped
			// below because ParticleColor needs a transform.
			cloudDic.Add(Cloud.NoCloud, null);
			cloudDic.Add(Cloud.FoulA, CloudyFoulA);
			cloudDic.Add(Cloud.FoulB, CloudyFoulB);
			cloudDic.Add(Cloud.C, CloudyC);
			cloudDic.Add(Cloud.D, CloudyD);

			foreach(var kv in cloudDic)
			{
				if(kv.Key == Cloud.NoCloud)
				{
					continue;
				}

				// Original colors are captured here once, before any tinting.
				cloudDefColorDic.Add(kv.Key, new ParticleColor(kv.Value.transform));
			}

		}	
		// 날씨
		{
            weatherDic.Add(Weather.Clear, null);
			weatherDic.Add(Weather.FoulA, WeatherFoulA);
			weatherDic.Add(Weather.FoulB, WeatherFoulB);
            weatherDic.Add(Weather.C, WeatherC);
            weatherDic.Add(Weather.D, WeatherD);
            weatherDic.Add(Weather.E, WeatherE);
            weatherDic.Add(Weather.F, WeatherF);

            foreach(var kv in weatherDic)
			{
				if(kv.Key == Weather.Clear)
				{
					continue;
				}
				weatherDefColorDic.Add(kv.Key, new ParticleColor(kv.Value.FX.transform));
			}
		}

		var stageTime = GameHost.Bind.Battle.TimeColorChanger;
		// The handles from Subscribe are combined into canceler, which OnDestroy invokes.
		canceler = stageTime.OnChangeTimeBroadcaster.Subscribe(SetRefreshEnvironment);
        if (SunInfo.Count > 0)
        {
            canceler += stageTime.OnChangeTimeBroadcaster.Subscribe(SetFlareState);
        }
		// Applied immediately, so the scene matches the current time before the first change
		// event.
		SetRefreshEnvironment(stageTime.CurrDayTime);

        SetFlareState(stageTime.CurrDayTime);
    }

	public void SetRefreshEnvironment(TimeColorChanger.eDayTime stageTime)
	{
		// Integer Random.Range(-n, n) with negatives folded to 0 favours the first value. With
		// three skies, -3..2 gives A 4 of 6 times and B and C 1 of 6 each.
		StateSky = (Sky)Mathf.Max(0, UnityEngine.Random.Range(-skyDic.Count, skyDic.Count));

		// Same scheme over seven weathers: of 14 outcomes, Clear gets 8 and each other weather 1.
		StateWeather = (Weather)Mathf.Max(0, UnityEngine.Random.Range(-weatherDic.Count, weatherDic.Count));
		
		if(StateWeather == Weather.FoulA || StateWeather == Weather.FoulB)
		{
			// Foul weathers force their paired cloud. Otherwise any of the five cloud states,
			// NoCloud included, is equally likely.
			StateCloud = (Cloud)StateWeather;
		}
		else
		{
			StateCloud = (Cloud)UnityEngine.Random.Range(0, cloudDic.Count);
		}

		
		SetSkyFX();
		SetCloudFX();
		SetWeatherFX(stageTime);
	}

	public void SetSkyFX()
	{
		// Sky values missing from the dictionary, such as SkyC when unassigned, are skipped.
		foreach (Sky sky in Enum.GetValues(typeof(Sky)))
		{
			if (!skyDic.ContainsKey(sky)){
				continue;
			}
			
			if (StateSky == sky)
			{
				var target = skyDic[sky];
				if (target != null)
				{
					target.gameObject.SetActive(true);
				}
			}
			else
			{
				var target = skyDic[sky];
				if (target != null)
				{
					target.gameObject.SetActive(false);
				}
			}
		}
	}

	public void SetCloudFX()
	{
        foreach (Cloud cloud in Enum.GetValues(typeof(Cloud)))
        {
            if (StateCloud == cloud)
            {
                var target = cloudDic[cloud];
                if (target != null)
                {
                    target.gameObject.SetActive(true);


					var ps = target.GetComponentsInChildren<ParticleSystem>(true);
					
					var colorInfo = cloudDefColorDic[cloud];

					var ambientColor = RenderSettings.ambientLight;

					for (int i = 0; i < ps.Length; i++)
					{
						var p = ps[i];

						// The lookup needs the systems found now to be the ones recorded in Start;
						// a system added later would throw KeyNotFoundException.
						var befPerticleColor = colorInfo.ColorDic[p];

						// Blends from the recorded color toward ambient by CloudAmbientColorBreed;
						// 0.75 leaves 25% original and 75% ambient.
						var min = Color.Lerp(befPerticleColor.colorMin, ambientColor, CloudAmbientColorBreed);
						var max = Color.Lerp(befPerticleColor.colorMax, ambientColor, CloudAmbientColorBreed);

						// The main module is a struct handle onto the system, so assigning
						// startColor through the copy still updates it.
						var pMain = p.main;
						pMain.startColor = new ParticleSystem.MinMaxGradient(min, max);
					}

                    target.Play();
                } 
            }
            else
            {
                var target = cloudDic[cloud];
                if (target != null)
                {
					// Unselected effects are stopped, emptied of live particles and deactivated,
					// so nothing lingers from the previous state.
					target.Stop();
					target.Clear();
                    target.gameObject.SetActive(false);
                }
            }
        }
    }

	public void SetWeatherFX(TimeColorChanger.eDayTime stageTime)
	{
		foreach (Weather weather in Enum.GetValues(typeof(Weather)))
		{
			if (StateWeather == weather)
			{
				var info = weatherDic[weather];
				if (info != null)
				{
					info.FX.gameObject.SetActive(true);

					var ps = info.FX.GetComponentsInChildren<ParticleSystem>(true);

					var colorInfo = weatherDefColorDic[weather];

					var ambientColor = RenderSettings.ambientLight;

					for (int i = 0; i < ps.Length; i++)
					{
						var p = ps[i];

						var befPerticleColor = colorInfo.ColorDic[p];

						float brend = 0f;

						// The blend weight follows the time of day: 0 keeps the recorded color, 1
						// uses ambient. Any time other than DayBreak or NoonTime uses DuskBreed.
						if(stageTime == TimeColorChanger.eDayTime.DayBreak)
						{
							brend = info.DaybreakBreed;
                        }
						else if(stageTime == TimeColorChanger.eDayTime.NoonTime)
						{
                            brend = info.NoonTimeBreed;
                        }
						else
						{
                            brend = info.DuskBreed;
                        }

						var min = Color.Lerp(befPerticleColor.colorMin, ambientColor, brend);
						var max = Color.Lerp(befPerticleColor.colorMax, ambientColor, brend);

						var pMain = p.main;
						pMain.startColor = new ParticleSystem.MinMaxGradient(min, max);
					}



					info.FX.Play();
				}
			}
			else
			{
				var info = weatherDic[weather];
				if (info != null)
				{
					info.FX.Stop();
					info.FX.Clear();
					info.FX.gameObject.SetActive(false);
				}
			}
		}
	}

	public void SetFlareState(TimeColorChanger.eDayTime stageTime)
	{
		foreach (var flare in SunInfo)
		{
			// AlwaysOn flares ignore the time and are switched on every call.
			if(flare.Condition == FlareState.AlwaysOn)
			{
				flare.Sun.gameObject.SetActive(true);
                continue;
			}
			// Time-dependent flares are on only when ActiveTime equals the new time.
			if(flare.ActiveTime == stageTime)
			{
				flare.Sun.gameObject.SetActive(true);
			}
			else
			{
				flare.Sun.gameObject.SetActive(false);
			}
		}
	}

    void OnDestroy()
    {
		canceler();
	}

	public class ParticleColor
	{
		public Dictionary<ParticleSystem, ParticleSystem.MinMaxGradient> ColorDic = new Dictionary<ParticleSystem, ParticleSystem.MinMaxGradient>();

        /// <summary>
        /// Records each particle system's start color, including those on inactive children, keyed
        /// by the system.
        /// </summary>
        public ParticleColor(Transform t)
        {
			var get = t.GetComponentsInChildren<ParticleSystem>(true);

            foreach (var pSys in get)
			{
                var pMain = pSys.main;

                ColorDic.Add(pSys, pMain.startColor);
			}
        }
    }
}
