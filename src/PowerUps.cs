/*
 * When this object's collider enters a pickup trigger, the matching dashboard button is switched
 * on and the pickup object is destroyed. Start caches the scene's dashboard inputs once,
 * OnTriggerEnter picks the power-up from the trigger's tag, and the three helpers each activate
 * one button on that cached dashboard.
 */
using UnityEngine;

public class PowerUps : MonoBehaviour
{
    [SerializeField]
    [ReadOnly]
    private RCC_DashboardInputs _RCC_DashboardInputs;
    // Start is called before the first frame update
    void Start()
    {
        // Returns null if no active dashboard exists, and the helpers below would then fail when
        // they use it.
        _RCC_DashboardInputs = FindObjectOfType<RCC_DashboardInputs>();

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "NitroTrigger")
        {
            NitroTrigger();

            Destroy(other.gameObject);
        }
        else if (other.CompareTag("RocketTrigger"))
        {
            RocketTrigger();

            Destroy(other.gameObject);
        }
        else if (other.CompareTag("FreezeTrigger"))
        {
            FreezeTrigger();

            Destroy(other.gameObject);
        }
        else if (other.CompareTag("QuestionMarkTrigger"))
        {
            // The integer overload excludes the upper bound, so this yields 0, 1 or 2, one value
            // per power-up.
            int randomPowerUp = Random.Range(0, 3);

            if(randomPowerUp == 0)
            {
                NitroTrigger();
            }
            else if (randomPowerUp == 1)
            {
                RocketTrigger();
            }
            else if (randomPowerUp == 2)
            {
                FreezeTrigger();
            }

            // The pickup is consumed whichever power-up was chosen.
            Destroy(other.gameObject);
        }
    }

    private void NitroTrigger()
    {
        _RCC_DashboardInputs.nitrousButton.SetActive(true);
    }

    private void RocketTrigger()
    {
        _RCC_DashboardInputs.rocketButton.SetActive(true);
    }

    private void FreezeTrigger()
    {
        _RCC_DashboardInputs.freezeButton.SetActive(true);
    }
}
