/*
 * Fades a full-screen curtain in, shows a loading percentage until Process reaches 1, then fades
 * out and fires a one-shot callback. LoadScreenFadeIn should run before Loading, because it resets
 * the progress and the in-progress flag.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LoadingCurtain : MonoBehaviour {

	float process = 0.0f;
	public float Process {
		set
		{
			process = value;
		}
	}

	public Color	TargetColor;
	public Image 	Background;	
	public GameObject		Indicator;
	public Text		Percent;

	const float	fadeTime = 0.5f;
	
	/// <summary>
	/// Runs once after the fade-out and is then replaced by an empty action, so each callback
	/// serves one load.
	/// </summary>
	public System.Action OnLoadFXComplete = () => {};

	private App		App;


    public void Initialize()
	{
		App = App.Instance;
		gameObject.SetActive(true);
	}

    public void FinishInitialize()
    {
        gameObject.SetActive(false);
        Indicator.SetActive(false);
    }

	// Use this for initialization
	void Start () {
	
	}

	bool inProgress		= false;
	public IEnumerator LoadScreenFadeIn()
	{
		process				= 0.0f;
		inProgress			= false;
		Background.color	= new Color 
			(0.0f, 0.0f, 0.0f, 0.0f);

		gameObject.SetActive(true);
			
		// Adds TargetColor divided by 0.5 s each second, so the curtain reaches its target in
		// about half a second of unscaled time.
		Color temp	= TargetColor / fadeTime;		

		while (Background.color.a < TargetColor.a)
		{				
			Background.color	+= temp * Time.unscaledDeltaTime;				
			yield return null;			
		}

		Background.color		= TargetColor;
	}

	public IEnumerator Loading()
	{
		if (inProgress) 
		{
			yield break;
		}
		
		Indicator.SetActive(true);
		inProgress		= true;
		// Default
		Percent.text	= "0%";
		while (process < 1.0f)
		{
			// The custom format rounds; for example, 0.456 shows as "46%".
			Percent.text	= string.Format("{0:##0}%",process * 100.0f);
			yield return null;
		}
		Percent.text	= "100%";
		
		yield return new WaitForSeconds(fadeTime);
		
		Indicator.SetActive(false);
		
		yield return null;

		// fade out
		Color temp	= TargetColor / fadeTime;
		while (Background.color.a > 0.01f)
		{
			Background.color	-= temp * Time.unscaledDeltaTime;				
			yield return null;
		}
		gameObject.SetActive(false);
		process					= 0.0f;
		inProgress				= false;		
		OnLoadFXComplete();
		OnLoadFXComplete		= () => {};
		yield break;
	}
	
	bool isAddedHelpText = false;
	System.Collections.Generic.List<int> helpTextID = new System.Collections.Generic.List<int>();
	string GetHelpText()
	{
		if (!isAddedHelpText && UserProperty.AccountLevel.Value >= 40)
		{
			// Adds the eight ids from 97000101 to 97000108, only once, when the account level
			// first reaches 40.
			for (int id = 97000101; id < 97000109; id++)
				helpTextID.Add(id);

			isAddedHelpText = true;
		}

		int randomPick	= Random.Range(0, helpTextID.Count);
		var helpID		= helpTextID[randomPick];
		return App.Instance.Lang.Word(helpID);
	}
}
