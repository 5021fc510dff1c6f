/*
 * Pools escape-queue icon entries by cloning a hidden sample under the sample's parent. Pop sets
 * the beast's lobby icon, shows the entry and moves it last among its siblings; Push hides it and
 * returns it. Initialize must run before Pop or Push.
 */
using UnityEngine;

public class UILaneESCPool : MonoBehaviour
{
  public UILaneESCElement Sample;
  ObjectPool<UILaneESCElement> pool;
  BeastElements db;

  public void Initialize()
  {
    db = App.Instance.BeastElements;
    pool = new ObjectPool<UILaneESCElement>(maxCount: 8, enlargementCount: 1,
      func: () =>
    {
      GameObject bro = Instantiate(Sample.gameObject) as GameObject;
      bro.transform.SetParent(Sample.transform.parent);
      bro.transform.localScale = Vector3.one;
      bro.transform.localPosition = Vector3.zero;
      var element = bro.GetComponent<UILaneESCElement>();
      bro.SetActive(false);
      return element;
    });
    Sample.gameObject.SetActive(false);
  }

  public UILaneESCElement Pop(int beastID)
  {
    UILaneESCElement element = pool.Pop();
    element.Icon.sprite = db.GetLobbyBeastIconSprite(beastID);
    element.gameObject.SetActive(true);
    element.transform.SetAsLastSibling();
    return element;
  }

  public void Push(UILaneESCElement target)
  {
    target.gameObject.SetActive(false);
    pool.Push(target);
  }
}
