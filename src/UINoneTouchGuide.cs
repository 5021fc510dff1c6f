/*
 * Follows the pointer while a press is held and shows Guide whenever the pointer leaves an allowed
 * world-space rectangle. RequestGuide sets that rectangle for the requesting element and activates
 * this object. Update then moves it to the pointer each frame and deactivates it when the mouse
 * button is released. Start captures the lobby camera and hides the object, so it stays idle until
 * a request arrives.
 */
using UnityEngine;

public class UINoneTouchGuide : MonoBehaviour
{
    public GameObject Guide;

    Camera lobbyCamera;

    /// <summary>
    /// Bounds packed as x = left, y = right, z = bottom, w = top, compared against the pointer's
    /// world position.
    /// </summary>
    Vector4 Limit;

    public enum Requestor
    {
        Beast,
        SpiritIcon,
        Creator,
        Equip
    }

    public void RequestGuide(Requestor requestor)
    {
        if (requestor == Requestor.Beast)
        {
            
            float up = GameHost.GameScreen.LobbyOffsetTop;
            float mid = 0;
            float right = GameHost.GameScreen.LobbyOffsetRight;

            // Beast and SpiritIcon allow the upper lobby area: x within plus or minus right, and y
            // from 0 up to the top offset.
            Limit = new Vector4(-right, right, mid, up);
        }
        else if (requestor == Requestor.SpiritIcon)
        {
            float up = GameHost.GameScreen.LobbyOffsetTop;
            float mid = 0;
            float right = GameHost.GameScreen.LobbyOffsetRight;

            Limit = new Vector4(-right, right, mid, up);
        }
        else if (requestor == Requestor.Creator)
        {
            float up = GameHost.GameScreen.LobbyWorldOffsetFloorTop;
            float bottom = GameHost.GameScreen.LobbyWorldOffsetFloorBottom;
            float right = GameHost.GameScreen.LobbyOffsetRight;

            Limit = new Vector4(-right, right, bottom, up);
        }
        else if (requestor == Requestor.Equip)
        {
            float up = GameHost.GameScreen.LobbyWorldOffsetFloorTop;
            float bottom = GameHost.GameScreen.LobbyWorldOffsetFloorBottom;
            float right = GameHost.GameScreen.LobbyOffsetRight;

            Limit = new Vector4(-right, right, bottom, up);
        }

        // 사용 후 재사용을 위해.
        Guide.SetActive(false);
        
        gameObject.SetActive(true);
    }


    private void Start()
    {
        lobbyCamera = App.Instance.LobbyCamera;
        gameObject.SetActive(false);
    }

    private void Update()
    {
        CheckInputPos();

        if (Input.GetMouseButtonUp(0))
        {
            gameObject.SetActive(false);
        }
    }

    private void OnDisable()
    {
        Guide.SetActive(false);
    }

    public void CheckInputPos()
    {
        Vector2 input = Input.mousePosition;

        Vector3 pos = lobbyCamera.ScreenToWorldPoint(input);
        pos.z = 10f;
        transform.position = pos;

        // For example, with right = 3 a pointer at x = 3.5 falls outside and turns Guide on.
        if (pos.x < Limit.x ||
            pos.x > Limit.y ||
            pos.y < Limit.z ||
            pos.y > Limit.w)
        {
            if (Guide.activeSelf == false)
            {
                Guide.SetActive(true);
            }
        }
        else
        {
            if (Guide.activeSelf == true)
            {
                Guide.SetActive(false);
            }
        }
    }
}
