/*
 * One beast slot in the book. Initialize positions the slot, instantiates the lobby prefab for the
 * id under BeastParent, scales it by BeastSize, adds a BeastSpirit, keeps its Animator and marks
 * the slot initialized. ReloadInfo and OnDisable return early until then. For a known beast,
 * ReloadInfo shows the level and plays the idle animation; for an unknown one it hides the model
 * behind UnknownMask.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBookBeastItem : MonoBehaviour
{
    public RectTransform BeastParent;
    /// <summary>
    /// Gives the slot's anchored offset inside its row, choosing y by id.
    /// </summary>
    private Vector2 GetPosition( int id )
    {
        var pos = new Vector2(0, 12); // ギャンブラーUFO以外はこれ

        if( id == 1000010 || id == 1000011 ) { pos.y = 20; } // ギャンブラーUFOはこれ

        return pos;
    }

    public Text Level;
    public UIStringController Name;

    public GameObject UnknownMask;
        private Animator BeastAnim;


    ///////////////////////////////////////////////////////////////

    private const float BeastSize = 130;

    ///////////////////////////////////////////////////////////////


    private bool initialized;

    public void Initialize( int id )
    {
        BeastParent.anchoredPosition = GetPosition(id);

        var prefab  = App.Instance.BeastElements.GetLobbyPrefab(id);
        var beastObj = Instantiate(prefab);
        beastObj.transform.SetParent(BeastParent);
        // Uniform scale of 130 on every axis, with the model centred in BeastParent on the next
        // line.
        beastObj.transform.localScale = Vector3.one * BeastSize;
        beastObj.transform.localPosition = Vector3.zero;

        var self = beastObj.AddComponent<BeastSpirit>();

        self.InitializeBookBeast();

        // The Animator is cached so ReloadInfo and OnDisable can toggle it without looking it up
        // again.
        BeastAnim = self.Animator;

        Name.ChangeStringID( id );

        initialized = true;
    }

    public void ReloadInfo( int id )
    {
        if( !initialized ) { return; }

        var known = UserProperty.BeastKnownDic[id];
        
        if( known )
        {
            Level.text = UserProperty.BeastLevel[id].Value.ToString();

            BeastAnim.gameObject.SetActive(true);
            UnknownMask.SetActive(false);

            // The Animator is only enabled and played when it has bound playables; otherwise only
            // the model and mask are toggled.
            if( BeastAnim.hasBoundPlayables )
            {
                BeastAnim.enabled = true;

                // Dividing by timeScale cancels the game time scale for this animation. For
                // example, a timeScale of 2 gives a speed of 0.5.
                BeastAnim.speed = 1.0f / Time.timeScale;

                BeastAnim.Play("Beast_Idle");
            }

        }
        else
        {
            BeastAnim.enabled = false;

            BeastAnim.gameObject.SetActive(false);
            UnknownMask.SetActive(true);            
        }
    }

    /// <summary>
    /// Stops the animator while the slot is hidden; ReloadInfo re-enables it when the beast is
    /// known.
    /// </summary>
    private void OnDisable()
    {
        if( !initialized ) { return; }
        
        BeastAnim.enabled = false;
    }
}
