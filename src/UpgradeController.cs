/*
 * Upgrade shop. Start reads fame and the four upgrade levels from playerData.pData, shows each
 * level and its next price, and enables only the upgrades the player can afford. Each purchase
 * deducts the price, raises the level and calls reenableAll to refresh the labels and buttons.
 * play saves the data and activates level1, which Start preloads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UpgradeController : MonoBehaviour {

    private Text fameLabel;

    private Text reloadingFame;
    private Text reloadingLevel;
    private Button reloadingButton;

    private Text damageFame;
    private Text damageLevel;
    private Button damageButton;

    private Text healthFame;
    private Text healthLevel;
    private Button healthButton;

    private Text deflectionFame;
    private Text deflectionLevel;
    private Button deflectionButton;

    private AsyncOperation ao;

	// Use this for initialization
	void Start () {

        // The shop always leads into level 1; the scene is preloaded but stays inactive until
        // play.
        playerData.pData.level = 1;
        ao = SceneManager.LoadSceneAsync("level1");
        ao.allowSceneActivation = false;

        fameLabel = GameObject.Find("fameLabel").GetComponent<Text>();
        fameLabel.text = "Fame: " + playerData.pData.fame;

        reloadingFame = GameObject.Find("rateOfFire").transform.Find("fame").GetComponent<Text>();
        reloadingLevel = GameObject.Find("rateOfFire").transform.Find("level").GetComponent<Text>();
        reloadingLevel.text = "Level " + playerData.pData.reloadingLevel;
        reloadingFame.text = getPriceForLevel(playerData.pData.reloadingLevel).ToString();
        reloadingButton = GameObject.Find("rateOfFire").GetComponent<Button>();

        damageFame = GameObject.Find("damage").transform.Find("fame").GetComponent<Text>();
        damageLevel = GameObject.Find("damage").transform.Find("level").GetComponent<Text>();
        damageLevel.text = "Level " + playerData.pData.damageLevel;
        damageFame.text = getPriceForLevel(playerData.pData.damageLevel).ToString();
        damageButton = GameObject.Find("damage").GetComponent<Button>();

        healthFame = GameObject.Find("health").transform.Find("fame").GetComponent<Text>();
        healthLevel = GameObject.Find("health").transform.Find("level").GetComponent<Text>();
        healthLevel.text = "Level " + playerData.pData.healthLevel;
        healthFame.text = getPriceForLevel(playerData.pData.healthLevel).ToString();
        healthButton = GameObject.Find("health").GetComponent<Button>();

        deflectionFame = GameObject.Find("deflection").transform.Find("fame").GetComponent<Text>();
        deflectionLevel = GameObject.Find("deflection").transform.Find("level").GetComponent<Text>();
        deflectionLevel.text = "Level " + playerData.pData.deflectionLevel;
        deflectionFame.text = getPriceForLevel(playerData.pData.deflectionLevel).ToString();
        deflectionButton = GameObject.Find("deflection").GetComponent<Button>();

        reenableAll();
    }

    void Update()
    {
        // Joystick button 15 or 0 starts the game, like pressing the start button.
        if (Input.GetKeyDown(KeyCode.JoystickButton15) || Input.GetKeyDown(KeyCode.JoystickButton0))
        {
            play();
        }
    }

    public void play()
    {
        playerData.pData.save();
        // PlayerPrefs.Save flushes the stored preferences to disk before the scene switch.
        PlayerPrefs.Save();
        ao.allowSceneActivation = true;
    }

    /// <summary>
    /// The price is 100 + 100 × (1 + 2 + … + level), i.e. 100 + 50·level·(level + 1). Level 0 costs
    /// 100, level 1 costs 200 and level 3 costs 700.
    /// </summary>
    private int getPriceForLevel(int level)
    {
        int res = 100;

        for(int i=0; i<level; i++)
        {
            res += 100 * (i + 1);
        }

        return res;
    }

    public void increaseRateLevel()
    {
        // The price is taken at the current level before the increment. The method does not check
        // fame itself and relies on reenableAll having disabled the button when fame is short.
        playerData.pData.fame -= getPriceForLevel(playerData.pData.reloadingLevel);
        playerData.pData.reloadingLevel++;
        reloadingLevel.text = "Level " + playerData.pData.reloadingLevel;
        reloadingFame.text = getPriceForLevel(playerData.pData.reloadingLevel).ToString();
        reenableAll();
    }

    public void increaseDamageLevel()
    {
        playerData.pData.fame -= getPriceForLevel(playerData.pData.damageLevel);
        playerData.pData.damageLevel++;
        damageLevel.text = "Level " + playerData.pData.damageLevel;
        damageFame.text = getPriceForLevel(playerData.pData.damageLevel).ToString();
        reenableAll();
    }

    public void increaseHealthLevel()
    {
        playerData.pData.fame -= getPriceForLevel(playerData.pData.healthLevel);
        playerData.pData.healthLevel++;
        healthLevel.text = "Level " + playerData.pData.healthLevel;
        healthFame.text = getPriceForLevel(playerData.pData.healthLevel).ToString();
        reenableAll();
    }

    public void increaseDeflectionLevel()
    {
        playerData.pData.fame -= getPriceForLevel(playerData.pData.deflectionLevel);
        playerData.pData.deflectionLevel++;
        deflectionLevel.text = "Level " + playerData.pData.deflectionLevel;
        deflectionFame.text = getPriceForLevel(playerData.pData.deflectionLevel).ToString();
        reenableAll();
    }

    /// <summary>
    /// All four enable methods follow this pattern: a red price means the player cannot afford the
    /// upgrade, and the button is non-interactive.
    /// </summary>
    private void reloadingEnable(bool state)
    {
        reloadingButton.interactable = state;

        if (state)
        {
            reloadingFame.color = Color.white;
        }
        else
        {
            reloadingFame.color = Color.red;
        }
    }

    private void damageEnable(bool state)
    {
        damageButton.interactable = state;

        if (state)
        {
            damageFame.color = Color.white;
        }
        else
        {
            damageFame.color = Color.red;
        }
    }

    private void healthEnable(bool state)
    {
        healthButton.interactable = state;

        if (state)
        {
            healthFame.color = Color.white;
        }
        else
        {
            healthFame.color = Color.red;
        }
    }

    private void deflectionEnable(bool state)
    {
        deflectionButton.interactable = state;

        if (state)
        {
            deflectionFame.color = Color.white;
        }
        else
        {
            deflectionFame.color = Color.red;
        }
    }

    private void reenableAll()
    {
        // Returns controller focus to the start button after each purchase.
        GameObject.Find("start").GetComponent<Button>().Select();
        fameLabel.text = "Fame: " + playerData.pData.fame;
        // Each upgrade is compared with its own next price, so the buttons enable independently
        // from the same fame total.
        reloadingEnable(playerData.pData.fame >= getPriceForLevel(playerData.pData.reloadingLevel));
        damageEnable(playerData.pData.fame >= getPriceForLevel(playerData.pData.damageLevel));
        healthEnable(playerData.pData.fame >= getPriceForLevel(playerData.pData.healthLevel));
        deflectionEnable(playerData.pData.fame >= getPriceForLevel(playerData.pData.deflectionLevel));
    }
}
