using UnityEngine;

/// <summary>
/// At start it moves anchorMin.x right by 2 anchor units, which is twice the parent's width.
/// </summary>
public class TestAnchor : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        var trans = gameObject.GetComponent<RectTransform>();

        Vector2 anchorMin = trans.anchorMin;
        anchorMin.x += 2.0f;
        trans.anchorMin = anchorMin;
    }

    // Update is called once per frame
    void Update ()
    {
		
	}
}
