/*
 * Holds Inspector-assigned Link entries for tutorial steps in the lobby and battle scenes. Each
 * Link makes a copy of a button under a given parent, keeps it hidden, shows it over the original
 * on request and destroys it afterwards. PrepareDummy must run before ShowDummy, ShowDummyWithSize
 * or ClearDummy, because those use the copy it creates.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
public class TutorialElement : MonoBehaviour
{
    [System.Serializable]

    public class Link
    {
        public Button Origin;
        public GameObject HideObj;
        public Button Dummy;
        
        public Button Target { get; set; }
        private GameObject dummyObj;


        /// <summary>
        /// Clones Dummy when one is set, and Origin otherwise. HideObj is switched off only while
        /// Origin is cloned, so if HideObj sits inside Origin's hierarchy the clone's copy of it
        /// starts inactive, while the original is switched back on.
        /// </summary>
        public void PrepareDummy(Transform _parent, Func<bool> _targetAction)
        {
            if(Dummy != null)
            {
                dummyObj = Instantiate(Dummy.gameObject);
            }
            else
            {
                if(HideObj != null)
                {
                    HideObj.SetActive(false);
                }

                dummyObj = Instantiate(Origin.gameObject);

                if (HideObj != null)
                {
                    HideObj.SetActive(true);
                }
            }
            
            dummyObj.transform.SetParent(_parent);
            // Resets scale to one after reparenting, because SetParent keeps the world transform
            // by default.
            dummyObj.transform.localScale = Vector3.one;

            if(Origin!= null)
            {
                dummyObj.transform.position =  Origin.transform.position;
            }
            else
            {
                dummyObj.transform.position = Dummy.transform.position;
            }
            
            Target = dummyObj.GetComponent<Button>();
            if (Target != null && _targetAction != null)
            {
                // A click on the copy first calls _targetAction, and the real button's onClick
                // runs only when that call returns true.
                Target.onClick.AddListener(delegate
                {
                    if(_targetAction() == true)
                    {
                        // Calls Origin, or Dummy when only Dummy is set.
                        (Origin != null ? Origin : Dummy).onClick.Invoke();
                    }
                });
            }

            // The copy stays hidden until ShowDummy or ShowDummyWithSize is called.
            dummyObj.SetActive(false);
        }

        /// <summary>
        /// Moves the copy onto Origin's current position, or onto Dummy's when Origin is not set,
        /// shows it and returns that position with z dropped.
        /// </summary>
        public Vector2 ShowDummy()
        {
            if (Origin != null)
            {
                dummyObj.transform.position = Origin.transform.position;
            }
            else
            {
                dummyObj.transform.position = Dummy.transform.position;
            }

            dummyObj.SetActive(true);

            return dummyObj.transform.position;
        }

        /// <summary>
        /// Also copies Origin's RectTransform sizeDelta, so this version needs Origin to be set.
        /// </summary>
        public Vector2 ShowDummyWithSize()
        {
            dummyObj.transform.position = Origin.transform.position;
            dummyObj.GetComponent<RectTransform>().sizeDelta = Origin.GetComponent<RectTransform>().sizeDelta;
            dummyObj.SetActive(true);
            return dummyObj.transform.position;
        }

        public void ClearDummy()
        {
            // Destroy takes effect only at the end of the frame, so the copy is deactivated first
            // to hide it at once.
            dummyObj.SetActive(false);
            Destroy(dummyObj);
        }
    }

    #region 로비 씬 꺼
    [Header("로비 씬 꺼")]
    [SerializeField]public Link NewbieButton;
    [SerializeField] public Link NewbieButtonDummy;
    [SerializeField] public Link NewZombiePopup;
    [SerializeField] public Link ResearchButton;
    [SerializeField] public Link LevelUpButton;
    [SerializeField] public Link ResearchBackButton;
    [SerializeField] public Link SelectStageButton;
    [SerializeField] public Link Stage1Button;
    [SerializeField] public Link AccountLvUpWindow;
    [SerializeField] public Link ProductTab;
    [SerializeField] public Link DispatchButton;
    [SerializeField] public Link DispatchSelectZombie;
    [SerializeField] public Link DispatchSlider;
    [SerializeField] public Link DispatchSendButton;
    #endregion
    #region 배틀 씬 꺼
    [Header("배틀 씬 꺼")]
    [SerializeField] public Link GameExit;
    #endregion
}
