/*
 * Scene-side wrapper over ObjectPool<T> that fills the pool with inactive clones of one template,
 * parented under this object. PopObj places a pooled object at a world position and activates it;
 * PushObj deactivates it and returns it. Initialize must run before the counts, PopObj or PushObj
 * are used.
 */
using UnityEngine;

public class PositionObjectPool <T> : MonoBehaviour where T : MonoBehaviour {

	ObjectPool<T> positionObjectPool;
	
	public int AllCount {
		get {
			return positionObjectPool.AllCount;
		}
	}

	public int ActiveCount {
		get {
			return positionObjectPool.ActiveCount;
		}
	}
	
	public void Initialize(T battleObj, short firstCount, short allocCount) {
		positionObjectPool = new ObjectPool<T> (firstCount
            ,allocCount
            ,
			delegate {
				var spawnObj = GameObject.Instantiate(battleObj.gameObject) as GameObject;
                spawnObj.transform.SetParent(transform);
                spawnObj.transform.localPosition = transform.localPosition;
                var spawnComponent = spawnObj.GetComponent<T>();
				// Clones are deactivated as they are created, so they stay inert until popped.
				spawnObj.SetActive(false);
				return spawnComponent;
			}
			);
	}

	public virtual T PopObj(Vector2 spawnPos){
		var obj = positionObjectPool.Pop();
		obj.transform.position = spawnPos;
		obj.gameObject.SetActive(true);

		return obj;
	}

    public virtual void PushObj(T target)
    {
        target.gameObject.SetActive(false);
        positionObjectPool.Push(target);
    }

    

	void OnDestroy(){

	}
}
