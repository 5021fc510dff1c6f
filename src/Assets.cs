/*
 * Static helpers that load audio, textures, prefabs, ScriptableObjects and data tables from fixed
 * folders under Unity's Resources, and load or unload scenes additively through UniRx observables.
 * Resources.Load returns null for a missing name, so most getters hand back null. GetAllTables
 * also passes one special table to Encrypt before building its lookup.
 */
using System;
using System.Collections.Generic;
using Allanex;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Encryption;

public static class Assets  
{
    private const string BUILD_INFO_FILE_NAME = "BuildInfo";
    public static AudioClip GetMusic(string name)
    {
        return Resources.Load<AudioClip>("Sounds/Musics/" + name);
    }

    public static AudioClip GetSFX(string name)
    {
        return Resources.Load<AudioClip>("Sounds/Effects/" + name);
    }

    public static Texture2D GetTexture(string name)
    {
        return Resources.Load<Texture2D>("Textures/" + name);
    }

    public static T GetEffect<T>(string name) where T : Component
    {
        GameObject resObj = GetObject("Effects/" + name);
        // Returns the component on the prefab asset itself, not on an instance; a missing prefab
        // makes GetComponent throw NullReferenceException.
        return resObj.GetComponent<T>();
    }

    public static T GetElement<T>(string name) where T : ScriptableObject
    {
        return Resources.Load<T>("Elements/" + name);
    }

    public static Dictionary<eTable, TextAsset> GetAllTables()
    {
        Dictionary<eTable, TextAsset> dict = new Dictionary<eTable, TextAsset>();

        TextAsset[] tables = Resources.LoadAll<TextAsset>("Tables/");

        foreach (TextAsset table in tables)
        {
            // The GameAssets table seeds Encrypt.SetDummy and is kept out of the returned
            // dictionary.
            if ("GameAssets" == table.name)
            {
                Encrypt.SetDummy(table.text);
				continue;
            }
			
			// Files are matched to eTable values by exact, case-sensitive name; unmatched files
			// are dropped, and two files with the same enum name make dict.Add throw
			// ArgumentException.
			foreach(eTable tableType in Enum.GetValues(typeof(eTable)))
			{
				if(Enum.GetName(typeof(eTable), tableType) == table.name)
				{
					dict.Add(tableType, table);
					break;
				}
			}
        }

        return dict;
    }


    public static TextAsset GetBuildInfo()
    {
        return Resources.Load<TextAsset>(BUILD_INFO_FILE_NAME);
    }

    public static GameObject GetObject(string path)
    {
        return Resources.Load<GameObject>(path);
    }
	
	public static string CurrentSceneName
	{
		get;
		private set;
	}

    public static IDisposable LoadLevelAdditive(string sceneName,
        Action onCompleted, Action<float> progressAction = null)
    {
		// Set before loading begins, so it names the requested scene while loading is still
		// running; UnloadLevel does not change it.
		CurrentSceneName = sceneName;
        if (progressAction != null)
        {
            // Progress of the async operation goes to progressAction, and onCompleted runs when
            // the observable completes.
            return SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive)
                .AsObservable(new UniRx.Progress<float>(progressAction))
                .DoOnCompleted(onCompleted)
                .Subscribe();
        }
        else
        {
            return SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive)
                .AsObservable()
                .DoOnCompleted(onCompleted)
                .Subscribe();
        }
    }

    public static IDisposable UnloadLevel(string sceneName, Action onCompleted = null)
    {
        if (onCompleted != null)
        {
            return SceneManager.UnloadSceneAsync(sceneName)
                .AsObservable()
                .DoOnCompleted(onCompleted)
                .Subscribe();
        }
        else
        {
            return SceneManager.UnloadSceneAsync(sceneName)
                .AsObservable()
                .Subscribe();
        }
    }
}
