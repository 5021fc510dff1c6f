/*
 * Pairs two items of one component type: the sample object becomes the left item, and the object
 * returned by MakeBro becomes the right.
 */
using UnityEngine;

public class UIShopBookTypeElement : MonoBehaviour
{
    public GameObject ItemSample;

    public MonoBehaviour ItemLeft { get; set; }
    public MonoBehaviour ItemRight { get; set; }

    public void Initialize<T> () where T : MonoBehaviour
    {
        ItemLeft = ItemSample.GetComponent<T>();

        var obj = ItemSample.MakeBro();
        ItemRight = obj.GetComponent<T>();
    }
}
