using UnityEngine;
using UnityEngine.SceneManagement;

public class DisableInFreeMode : MonoBehaviour
{
    private void Start()
    {

        // Only the GamePlay scene checks free mode. In any other scene the object stays active.
        if (SceneManager.GetActiveScene().buildIndex != Constants.GamePlay)
        {
            return;
        }
        if (SingeltonBase<References>.Instance.isFreeMode)
        {
            this.gameObject.SetActive(false);
        }
    }
}
