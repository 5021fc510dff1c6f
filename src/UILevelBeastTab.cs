/*
 * A tab holding a normal beast row and a mutant row cloned from it, stacked in the same rectangle,
 * with two buttons that each show one row and hide the other. Initialize creates the mutant clone
 * and must run before ItemMutant or MutantItemObj is used. ReloadInfo shows the whole tab only
 * when at least one of the pair has a level above 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILevelBeastTab : MonoBehaviour
{
  public Button Normal;
  public UILevelBeastItem ItemNormal;

  public Button Mutant;
  // 突变种没有底板，所以这里指定

  public Sprite MutantBasePanelSprite;

  public bool IsShowEX{get;set;}
  public GameObject NormalItemObj{get;set;}
  public GameObject MutantItemObj {get;set;}
  public UILevelBeastItem ItemMutant { get; set;}

  // 相当于这里持有一组ID
  public int NormalID {get;set;}
  public int MutantID {get; set;}

  public void Initialize()
  {
    IsShowEX = false;

    NormalItemObj = this.ItemNormal.gameObject;
    MutantItemObj = GameObjectCreator.MakeBro(NormalItemObj);
    // The clone is moved to the first sibling and given the normal row's offsets, so both rows
    // occupy the same area.
    MutantItemObj.transform.SetAsFirstSibling();
    MutantItemObj.name = "MutantItem";
    ItemMutant = MutantItemObj.GetComponent<UILevelBeastItem>();
    ItemMutant.BasePanel.sprite = MutantBasePanelSprite;

    RectTransform normalRect = NormalItemObj.GetComponent<RectTransform>();
    RectTransform mutantRect = MutantItemObj.GetComponent<RectTransform>();
    mutantRect.offsetMin = normalRect.offsetMin;
    mutantRect.offsetMax = normalRect.offsetMax;

    Normal.onClick.AddListener(() => {
      NormalItemObj.SetActive(true);
      MutantItemObj.SetActive(false);
      App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_MenuClick");
    });

    Mutant.onClick.AddListener(() => {
      NormalItemObj.SetActive(false);
      MutantItemObj.SetActive(true);
      App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_MenuClick");
    });

    // Both rows are priced in gold rather than candy.
    ItemNormal.IsCandy = false;
    ItemMutant.IsCandy = false;
  }

  // 有东西就显示, 不然就不显示
  public void ReloadInfo(){
    int normalLevel = UserProperty.BeastLevel[NormalID].Value;
    int mutantLevel = UserProperty.BeastLevel[MutantID].Value;

    bool normalCheck = normalLevel > 0;
    bool mutantCheck = mutantLevel > 0;

    if(normalCheck || mutantCheck){
      this.gameObject.SetActive(true);
    }
    else{
      this.gameObject.SetActive(false);
    }
  }

}
