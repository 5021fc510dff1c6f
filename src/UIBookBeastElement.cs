/*
 * One book row holding two beast item slots and a reward button. Initialize must run before
 * Update, because Update reads ItemLeft and ItemRight. Each frame, a slot's beast model is hidden
 * once its world y reaches ObjectHideGuide or drops below -10, and shown again once it is back
 * between them. The show flags make SetActive run only when that state changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBookBeastElement : MonoBehaviour
{
    public UIBookBeastItem ItemSample;
        public UIBookBeastItem ItemLeft  { get; set; }
        public UIBookBeastItem ItemRight { get; set; }

    public UIBookBeastReward Reward;

    public Transform ObjectHideGuide;
        /// <summary>
        /// World y below which a beast model is treated as scrolled out of view.
        /// </summary>
        private const float bottomHidePos = -10.0f;
        private bool showLeft = true;
        private bool showRight = true;

    public void Initialize()
    {
        // The sample already in the prefab becomes the left slot, and a sibling clone of it
        // becomes the right slot.
        ItemLeft = ItemSample;
        var rightObj = GameObjectCreator.MakeBro(ItemSample.gameObject);
        ItemRight = rightObj.GetComponent<UIBookBeastItem>();

        // The clone is appended after the reward button, so the button is moved back to the last
        // sibling position.
        Reward.transform.SetAsLastSibling();
    }

    private void Update()
    {
        if( showLeft )
        {
            if( ItemLeft.BeastParent.transform.position.y >= ObjectHideGuide.transform.position.y ||
                ItemLeft.BeastParent.transform.position.y <  bottomHidePos                           )
            {
                showLeft = false;

                ItemLeft.BeastParent.gameObject.SetActive(false);
            }
        }
        else
        {
            // Reshowing needs y strictly below the guide and strictly above -10. A model sitting
            // at exactly -10 therefore keeps whichever state it already had.
            if( ItemLeft.BeastParent.transform.position.y < ObjectHideGuide.transform.position.y )
            {
                if( ItemLeft.BeastParent.transform.position.y > bottomHidePos )
                {
                    showLeft = true;
                    
                    ItemLeft.BeastParent.gameObject.SetActive(true);
                }
            }            
        }

        // The right slot follows the same hide and show rules as the left, with its own flag.
        if( showRight )
        {
            if( ItemRight.BeastParent.transform.position.y >= ObjectHideGuide.transform.position.y ||
                ItemRight.BeastParent.transform.position.y <  bottomHidePos                        )
            {
                showRight = false;

                ItemRight.BeastParent.gameObject.SetActive(false);
            }
        }
        else
        {
            if( ItemRight.BeastParent.transform.position.y < ObjectHideGuide.transform.position.y )
            {
                if( ItemRight.BeastParent.transform.position.y > bottomHidePos )
                {
                    showRight = true;
                    
                    ItemRight.BeastParent.gameObject.SetActive(true);
                }
            } 
        }
    }
}
