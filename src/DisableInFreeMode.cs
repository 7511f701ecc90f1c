using UnityEngine;
using UnityEngine.SceneManagement;

public class DisableInFreeMode : MonoBehaviour
{
    private void Start()
    {

        // Only the scene at build index 2 checks free mode. In any other scene the object stays
        // active.
        if (SceneManager.GetActiveScene().buildIndex != 2)
        {
            return;
        }
        if (SingeltonBase<References>.Instance.isFreeMode)
        {
            this.gameObject.SetActive(false);
        }
    }
}
