/*
 * Outlines a sprite rig by cloning every SpriteRenderer under the "Pivot" child. Each clone is
 * scaled by Width and drawn behind its original with its own copy of the outline material in
 * OutColor. Initialize does the cloning once; after that, Update moves each clone every frame to
 * its source's position plus AdjustOutline. In the editor nothing happens unless OutlineMat is
 * assigned; in play mode the material comes from App.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class PawnOutline : MonoBehaviour {

    /// <summary>
    /// Maps each source sprite transform to its clone. Add throws on a repeated key, so a second
    /// Initialize on the same object fails.
    /// </summary>
    private Dictionary<Transform, Transform> links = new Dictionary<Transform, Transform>();
    private Dictionary<Transform, SpriteRenderer> linksRenderer = new Dictionary<Transform, SpriteRenderer>();

    public float Width = 1.03f;
    public Vector3 AdjustOutline = new Vector3(0, 0.06f, 0f);
    public Color OutColor;
    public Material OutlineMat;
    const int layerOrder = 1;

    List<Transform> keys;
    Vector3 pushAmount;
    bool isInit;
    public void Initialize()
    {

        if (!Application.isPlaying)
        {
            if (OutlineMat == null)
                return;
        }
        else
        {
            OutlineMat = App.Instance.FXElements.PawnOutLineFX;
        }


        var pivot = transform.Find("Pivot");
        var sprites = pivot.GetComponentsInChildren<SpriteRenderer>(true);

        foreach(var spr in sprites)
        {
            // Originals move up by 2 while clones are fixed at order 1, keeping the outline
            // behind; for example, order 0 becomes 2 over an outline at 1.
            spr.sortingOrder += 2;

            // The sprites array was taken before cloning, so new clones are not outlined
            // themselves; each clone also copies its original's children.
            var newLayer = GameObject.Instantiate(spr.gameObject);
            newLayer.transform.SetParent(spr.transform);
            newLayer.transform.localPosition = Vector3.zero;
            newLayer.transform.localScale = Vector3.one * Width;
            newLayer.transform.localRotation = Quaternion.identity;

            newLayer.SetActive(true);

            var newLayerRenderer = newLayer.GetComponent<SpriteRenderer>();

            // A material copy per clone lets each outline's color be set without changing the
            // shared OutlineMat asset.
            newLayerRenderer.sharedMaterial = UnityEngine.Object.Instantiate(OutlineMat);
            newLayerRenderer.sharedMaterial.SetColor("_IlluminCol", OutColor);
            newLayerRenderer.sortingOrder = layerOrder;

            links.Add(spr.transform, newLayer.transform);
            linksRenderer.Add(spr.transform, newLayerRenderer);
        }

        keys = new List<Transform>(links.Keys);
        for (int i = 0; i < keys.Count; i++)
        {
            // This world position overrides the zero local position set above, shifting the
            // outline by AdjustOutline (0.06 up by default).
            links[keys[i]].transform.position = keys[i].transform.position + AdjustOutline;

        }
        isInit = true;


    }
	
	// Update is called once per frame
    void Update() {

        if (!isInit)
            return;

        for (int i = 0; i < keys.Count; i++)
        {
            links[keys[i]].transform.position = keys[i].transform.position + AdjustOutline;

        }
    }
}
