/*
 * Drives the gameplay HUD and boosts. Start shows the gem count and hides both booster markers. In
 * free mode it also hides the boost and brake buttons and starts a per-second score. It then
 * presses NOS for a 3-second opening boost. The held boost drains a bar that refills while idle.
 * Shield and speed pickups show a marker above the player and ignore collisions between layers 12
 * and 13 while either one runs. NOS release always rechecks whether the speed marker is active, so
 * overlapping boosts do not cancel each other.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class UIController : MonoBehaviour
{
    public GameObject shieldBoosterObject;
    public GameObject speedBoosterObject;
    public GameObject boosterButton;
    public GameObject breakButton;
    public GameObject leftSideTutorialObject;
    public GameObject rightSideTutorialObject;
    public Image _boosterBar;
    public Text playerSpeed;
    public Text gemText;
    public Text freeModeScoreText;


    private float tempTopSpeed;
    private bool boostInEffect;
    private bool isStart;

    void Start()
    {
        ShowGemCount();
        shieldBoosterObject.SetActive(false);
        speedBoosterObject.SetActive(false);
        if (SingeltonBase<References>.Instance.isFreeMode)
        {
            boosterButton.SetActive(false);
            breakButton.SetActive(false);
            freeModeScoreText.enabled = true;
            Variables.freeModeScore = 0;
            // The first score increment comes 7 seconds after Start (4 here plus 3 in
            // InvokeRepeating), then one point per second.
            Invoke("InvokeRepeatFreeModeCall", 4);
        }
        ActivatePlayerSpeedBoost();
        // If a speed pickup is active when this fires, DeactivatePlayerSpeedBoost keeps NOS
        // pressed.
        Invoke("StopBoost", 3);
    }

    public void InvokeRepeatFreeModeCall()
    {
        InvokeRepeating("InvokeRepeatingForFreeMode", 3, 1);
    }


    void InvokeRepeatingForFreeMode()
    {
        Variables.freeModeScore++;
        freeModeScoreText.text = Variables.freeModeScore.ToString();
    }

    void StopBoost()
    {
        DeactivatePlayerSpeedBoost();
    }

    public void ShowGemCount()
    {
        gemText.text = SingeltonBase<GameManager>.Instance.ReturnGems().ToString();
    }

    public void PauseButton()
    {
        Time.timeScale = 0;
        SingeltonBase<References>.Instance.gameplayUI.SetActive(false);
        SingeltonBase<GameManager>.Instance._menusDatabase.InstantiateMenu(SingeltonBase<GameManager>.Instance._menusDatabase.PauseMenu);
    }

    public void OnBoostButtonDown()
    {
        isStart = true;
        boostInEffect = true;
        ActivatePlayerSpeedBoost();
    }

    public void OnBoostButtonUp()
    {
        // A button-up with no earlier button-down is ignored.
        if (!isStart) { return; }
        boostInEffect = false;
        DeactivatePlayerSpeedBoost();
    }

    public void BreakButtonDown()
    {
        FindObjectOfType<RCC_MobileButtons>().brakeButton.pressing = true;
    }

    public void BreakButtonUp()
    {
        FindObjectOfType<RCC_MobileButtons>().brakeButton.pressing = false;
    }

    void FixedUpdate()
    {
        if (boostInEffect)
        {
            if (_boosterBar.fillAmount > 0)
            {
                // Drains at 0.5 per second, so a full bar gives 2 seconds of boost; refilling at
                // 0.1 per second takes 10 seconds from empty.
                _boosterBar.fillAmount -= (Time.deltaTime * 0.5f);
            }
            else if (_boosterBar.fillAmount <= 0)
            {
                boostInEffect = false;
                // isStart is already true here, so this releases NOS unless a speed pickup is
                // active.
                OnBoostButtonUp();
            }
        }
        else if (!boostInEffect && _boosterBar.fillAmount < 1)
        {
            _boosterBar.fillAmount += (Time.deltaTime * 0.1f);
        }

        //Shield Booster ui activation
        if (shieldBoosterObject.activeSelf)
        {
            // The marker sits 3 units above the player, converted to screen space; this needs
            // Camera.main and References.Player.
            Vector3 boosterPosition = SingeltonBase<References>.Instance.Player.transform.position + SingeltonBase<References>.Instance.Player.transform.up * 3;
            boosterPosition = Camera.main.WorldToScreenPoint(boosterPosition);
            shieldBoosterObject.transform.position = boosterPosition;
        }
        //Speed Booster ui activation
        if (speedBoosterObject.activeSelf)
        {
            Vector3 boosterPosition = SingeltonBase<References>.Instance.Player.transform.position + SingeltonBase<References>.Instance.Player.transform.up * 5;
            boosterPosition = Camera.main.WorldToScreenPoint(boosterPosition);
            speedBoosterObject.transform.position = boosterPosition;
        }

        if (SingeltonBase<References>.Instance.isFreeMode)
        {
        }
    }

    public void ActivateShieldBooster()
    {
        // Stopping the running countdown makes a second pickup restart from full instead of
        // running two drains at once.
        StopCoroutine("ShieldBoosterCountdown");
        Physics.IgnoreLayerCollision(12, 13, true);
        shieldBoosterObject.SetActive(true);
        Image image = shieldBoosterObject.transform.GetChild(0).GetComponent<Image>();
        image.fillAmount = 1;
        StartCoroutine("ShieldBoosterCountdown", image);
    }

    IEnumerator ShieldBoosterCountdown(Image image)
    {
        while (image.fillAmount > 0)
        {
            // The duration in seconds comes from the selected player's entry; for example, 5
            // seconds lowers the fill by 0.2 per second.
            image.fillAmount -= (Time.deltaTime / UserPrefs.currentShieldBoostTime[UserPrefs.SelectedPlayer]);
            yield return new WaitForEndOfFrame();
        }
        shieldBoosterObject.SetActive(false);
        // Collisions stay ignored if the speed booster is still running.
        Physics.IgnoreLayerCollision(12, 13, speedBoosterObject.activeSelf);
    }

    public void ActivateSpeedBooster()
    {
        StopCoroutine("SpeedBoosterCountdown");
        ActivatePlayerSpeedBoost();
        Physics.IgnoreLayerCollision(12, 13, true);
        speedBoosterObject.SetActive(true);
        Image image = speedBoosterObject.transform.GetChild(0).GetComponent<Image>();
        image.fillAmount = 1;
        StartCoroutine("SpeedBoosterCountdown", image);
    }

    IEnumerator SpeedBoosterCountdown(Image image)
    {
        while (image.fillAmount > 0)
        {
            image.fillAmount -= (Time.deltaTime / UserPrefs.currentSpeedBoostTime[UserPrefs.SelectedPlayer]);
            yield return new WaitForEndOfFrame();
        }
        speedBoosterObject.SetActive(false);
        // Runs after the marker is hidden, because the release reads
        // speedBoosterObject.activeSelf.
        DeactivatePlayerSpeedBoost();
        Physics.IgnoreLayerCollision(12, 13, shieldBoosterObject.activeSelf);
    }

    void ActivatePlayerSpeedBoost()
    {
        FindObjectOfType<RCC_MobileButtons>().NOSButton.pressing = true;
    }

    void DeactivatePlayerSpeedBoost()
    {
        // NOS stays pressed while the speed marker is active, so letting go of the manual boost
        // keeps the pickup boost.
        FindObjectOfType<RCC_MobileButtons>().NOSButton.pressing = speedBoosterObject.activeSelf;
    }
}
