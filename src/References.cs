/*
 * Found through SingeltonBase; holds free-mode flag, gameplay UI and player.
 */
using UnityEngine;

public class References : SingeltonBase<References>
{
    public bool isFreeMode;
    public GameObject gameplayUI;
    public GameObject Player;
}
