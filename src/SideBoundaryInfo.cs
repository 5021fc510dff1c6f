using UnityEngine;

[ExecuteInEditMode]
public class SideBoundaryInfo : MonoBehaviour
{
    public bool isLeftSide;
    public GameObject cityRootObj;
    public GameObject mapObj;

	/// <summary>
	/// Puts this edge just outside the map sprite: half this mesh's width past the scaled edge,
	/// mirrored for the left side, shifted by the city root's x.
	/// </summary>
	public void RefreshPosition()
    {
        Vector3 localScale = mapObj.transform.localScale;
        Vector3 selfExtents = GetComponent<MeshRenderer>().bounds.extents;

        Bounds mapBounds = mapObj.GetComponent<SpriteRenderer>().sprite.bounds;
        Vector3 mapMax = mapBounds.max;

        // Example: map max x of 10, scale 2 and extents 1 give x = 21, or -21 on the left, before
        // the root offset.
        float x = mapMax.x * localScale.x + selfExtents.x;
        float y = mapMax.y * localScale.y;
        float z = 1f * localScale.z;

        x = isLeftSide ? -x : x;

        // 자식의 로컬 포지션이니, 부모의 좌표로 변환하자.
        x += cityRootObj.transform.position.x;

        transform.position = new Vector3(x, y, z);
    }

	// Use this for initialization
	void Start ()
    {
        // 게임 시작시점에는 로비 스케일이 정확하지 않으니
        // ExecuteInEditMode를 활성화 해놓고
        // 게임 시작 시에만 위치지정을 하고 컴포넌트를 삭제한다.
        if (Application.isPlaying)
        {
            RefreshPosition();
            // Only the component is removed after the single placement in play mode; the
            // GameObject stays.
            Destroy(this);
        }
    }

    void Update()
    {
        // 에디터상에서는 로비 스케일이 정확하지 않으니
        // ExecuteInEditMode를 활성화 해놓고
        // 에디터 시에만 이 메세지를 타게 되니 항상 갱신된다.
        if (!Application.isPlaying)
        {
            RefreshPosition();
        }
    }
}
