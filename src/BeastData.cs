/*
 * Holds one beast's stored settings: ID, serial, lock flag, grid cell and stamina. Writing Stamina
 * on a beast found among the UserProperty.BeastSlots values makes GameHost reload battle stamina.
 * The constructor writes the field directly, so building a beast never triggers that reload.
 */
using UnityEngine;

/// <summary>
/// 현상태 값이지만 동적값이 아닌 Beast에 대한 설정값, 서버에 저장되는 형식을 사용(많이쓰임)
/// </summary>
public class BeastData
{
    public ulong Serial;
    public int ID;
    public bool IsLock;

    public int GridX;
    public int GridY;

    float stamina;

    public BeastData(int id, ulong serial, bool isLock = false, float stamina = 0)
    {
        this.ID = id;
        this.Serial = serial;
        this.IsLock = isLock;

        this.stamina = stamina;
    }

    public float Stamina
    {
        get
        {
            return stamina;
        }
        set
        {
            stamina = value;
            if (IsBattleMember == true)
            {
                GameHost.ReloadBattleBeastStamina();
            }
        }
    }

    public bool IsBattleMember
    {
        get
        {
            if (UserProperty.BeastSlots.ContainsValue(this))
            {
                return true;
            }
            return false;
        }
    }

    public void SetGrid(int x, int y)
    {
        GridX = x;
        GridY = y;
    }
}
