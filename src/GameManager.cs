/*
 * Holds the menu set and reads the gem count, 0 when unset.
 */
using UnityEngine;

public class GameManager : SingeltonBase<GameManager>
{
    public MenusDatabase _menusDatabase;

    public int ReturnGems()
    {
        return PlayerPrefs.GetInt(Constants.CURRENCY_TYPE_GEMS);
    }
}
