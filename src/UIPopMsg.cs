/*
 * Hands out pooled popup text elements parented under this object and counts how many are out.
 * Initialize must run before ShowPopMsg. When more than 20 are active, new ones show without a
 * shadow; more than 30 make isBusy true.
 */
using UnityEngine;

public class UIPopMsg : MonoBehaviour {
	
	ObjectPool<UIPopupMsgElement>	msgPool;
	short							activeCount;
	
	public bool isBusy
	{
		get
		{
			if (activeCount > 30)
			{
				return true;
			}
			
			return false;
		}
	}
	
	public short ActiveCount
	{
		get { return activeCount; }
	}
	
	public void Initialize()
	{
		gameObject.SetActive(true);
		
		UIPopupMsgElement	sample = App.Instance.UIElements.PopMsgElement;

		msgPool	= new ObjectPool<UIPopupMsgElement>(
			30, 2,
			() =>
			{
				var	obj	= GameObject.Instantiate(sample.gameObject);
				
				obj.transform.SetParent(transform);
				obj.transform.localScale		= Vector3.one;
				obj.transform.localPosition		= Vector3.zero;
				
				var	popMsg	= obj.GetComponent<UIPopupMsgElement>();
				
				obj.SetActive(false);
				
				return popMsg;
			}
			
			);
			
		activeCount	= 0;
	}
	
	
	
	public UIPopupMsgElement ShowPopMsg(string spText)
	{
		UIPopupMsgElement target	= msgPool.Pop();
		target.Text					= spText;
		target.gameObject.SetActive(true);
		activeCount++;
		if (activeCount > 20)
		{
			target.ActiveShadow	= false;
		}
		else
		{
			target.ActiveShadow	= true;
		}
		
		return target;
	}
	
	public void PushPopMsg(UIPopupMsgElement target)
	{
		target.gameObject.SetActive(false);
		// Each shown element must come back through this method, since it is the only place
		// activeCount is decremented.
		msgPool.Push(target);
		
		activeCount--;
	}
	
	
}
