/*
 * Moves a background layer horizontally with the battle camera to create parallax. Both the camera
 * x and the layer x are saved as basis positions. Each frame the layer is placed at its basis plus
 * the camera's movement since then, times the layer's parallax factor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapMultiScroll : MonoBehaviour
{
    public eMapDistanceType DistanceType;
    private Camera battleCam;
    private float battleCamPos { get { return battleCam.transform.position.x; } }
    private float battleCamBasisPos;

    private float geometryPos { get { return transform.position.x; } }
    private float geometryBasisPos;

    private float scrollFactor { get { return battleCamPos - battleCamBasisPos; } }
    private float geometryScrolledPos { get { return geometryBasisPos + (scrollFactor * parallax); } }

    private Vector2 targetPos;
    private float parallax;
    
    private bool isInitialized;

    /// <summary>
    /// The first call runs Initialize. Every call then resets the local position and saves new
    /// bases, so movement is measured from this stage start.
    /// </summary>
    public void OnStageStart()
    {
        if (!isInitialized)
        {
            Initialize();
            isInitialized = true;
        }
        // Resetting to local zero before saving the basis keeps the offset of earlier stages out
        // of the new basis.
        transform.localPosition = Vector2.zero;
        battleCamBasisPos = battleCamPos;
        geometryBasisPos = geometryPos;

        targetPos = transform.position;
    }

    public void Initialize()
    {
        battleCam = App.Instance.BattleCamera;

        battleCamBasisPos = battleCamPos;
        geometryBasisPos = geometryPos;
        targetPos = transform.position;

        switch( DistanceType )
        {
            // A camera move of +10 moves a layer by -7.5 at Closest, 6 at BehindBattleMap, 9.5 at
            // Far and 10 at Farthest, which keeps Farthest fixed on screen.
            case eMapDistanceType.Closest:      parallax = -0.75f; break;
            case eMapDistanceType.BattleMap:      break;
            case eMapDistanceType.BehindBattleMap:  parallax = 0.6f; break;
            case eMapDistanceType.Far:          parallax = 0.95f; break;
            case eMapDistanceType.Farthest:     parallax = 1f; break;
        }

        // BattleMap keeps a parallax of 0 and never scrolls. A layer that is inactive when
        // Initialize first runs also never starts scrolling, because later stage starts skip
        // Initialize.
        if( DistanceType != eMapDistanceType.BattleMap && gameObject.activeInHierarchy)
        {
            StartCoroutine(Scroll());
        }
    }

    private IEnumerator Scroll()
    {
        while (true)
        {
            targetPos.x = geometryScrolledPos;
            transform.position = targetPos;
            yield return null;
        }
    }

    private void OnDestroy()
    {
        StopAllCoroutines();
    }
}
