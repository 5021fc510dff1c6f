/*
 * Flashes a pawn white when it is damaged and restores the add color read at start.
 */
using UnityEngine;

public class PawnDamagedFX : MonoBehaviour
{
    private Pawn Pawn;
    private Color DefaultAddColor = Color.black;

    void Start()
    {
        // Looks for the Pawn on this object and its parents first, then on its children.
        this.Pawn = transform.GetComponentInParent<Pawn>();
        if (Pawn == null)
        {
            this.Pawn = transform.GetComponentInChildren<Pawn>();
        }
        // Restore uses this color taken at Start, not the color current when it is called.
        DefaultAddColor = GameHost.Bind.Battle.TimeColorChanger.GetCurrentPawnAddColor(2);
    }

    public void Damage()
    {
        Pawn.SetSpriteColor(Color.white);
    }

    public void Restore()
    {
        Pawn.SetSpriteColor(DefaultAddColor);
    }
}
