using UnityEngine;

public static class GameObjectCreator
{
    //! @brief 내용물이 없는 게임 오브젝트 생성
    //! @param name : 이름
    //! @param parent : 어떤 객체의 자식으로 설정할 건지,
    //! @param pos : 해당 오브젝트가 부모 객체를 기준으로 가질 로컬 위치
    public static GameObject MakeEmptyGameObject(string name, Transform parent, Vector3 pos)
    {
        GameObject result = new GameObject(name);
        // SetParent keeps the world position, so the local values are set afterwards.
        result.transform.SetParent(parent);
        result.transform.localPosition = pos;
        result.transform.localScale = Vector3.one;

        return result;
    }


    //! @brief 비트 프리팹 생성
    public static GameObject InstantiateBeast(int prefabId, Vector3 localPos, Transform parent = null, string name = null)
    {
        // Throws KeyNotFoundException when prefabId is not in BeastDic.
        GameObject prefab = GameHost.GameDB.BeastDic[prefabId].BattlePrefab;
        GameObject inst = Instantiate(prefab, localPos, parent, name);

        return inst; 
    }

    //! @brief 게임 오브젝트 생성
    public static GameObject Instantiate(GameObject prefaObjb, Vector3 localPos, Transform parent = null, string name = null)
    {
        GameObject inst = GameObject.Instantiate(prefaObjb);

        if(string.IsNullOrEmpty(name) == false)
            inst.name = name;

        if (parent != null)
            inst.transform.SetParent(parent);
        
        // Set after parenting, so localPos is relative to parent, or a world position when parent
        // is null.
        inst.transform.localPosition = localPos;

        return inst;
    }

    //! @brief 프리펩에서 컴포넌트를 가진 게임 오브젝트 생성 
    public static T Instantiate<T> (GameObject prefabObj, Vector3 localPos, Transform parent = null, string name = null) where T: class 
    {
        GameObject inst = Instantiate(prefabObj, localPos, parent, name);
        // Null when the instance has no T; the object stays in the scene.
        T unit = inst.GetComponent<T>();

        return unit;
    }

    //! @brief 형제 오브젝트 생성
    public static GameObject MakeBro(this GameObject older, float size = 1f)
    {
        GameObject bro = GameObject.Instantiate(older);

        bro.transform.SetParent(older.transform.parent);
        // The copy sits at the shared parent's origin, not over the original.
        bro.transform.localPosition = Vector3.zero;
        bro.transform.localScale = Vector3.one * size;

        return bro;
    }
}
