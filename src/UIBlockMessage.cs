/*
 * Shows a text message with a given maximum auto-size and vertical position, activating its object
 * if hidden. StopMsg hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBlockMessage : MonoBehaviour {
	
	public	Text	Message;

	public void ShowMsg(string msg, int size = 8, float height = 0.0f)
	{
		Message.text	= msg;

		Message.resizeTextMaxSize	= size;

		Vector3	pos	= Message.transform.localPosition;
		pos.y = height;
		Message.transform.localPosition = pos;
		
		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}
					
	}
	
	public void StopMsg()
	{
		gameObject.SetActive(false);
	}
}
