/*
 * Main menu. Start begins loading level1 in the background without activating it, and every button
 * callback except mute does nothing until Update has counted more than 0.05 s. After that, play
 * activates the preloaded level, and the other buttons load the tutorial or statistics scenes or
 * open an external page.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UINavigation : MonoBehaviour {

    private GameObject buttons;
    private GameObject settings;
    private float delay;
    private AsyncOperation ao;
    private bool enableEvents;

	// Use this for initialization
    void Awake()
    {
        buttons = GameObject.Find("buttons");
    }


    void Start ()
    {
        GameObject.Find("mute").GetComponent<Toggle>().isOn = (playerData.pData.mute > 0);
        GameObject.Find("more").SetActive(false);
        //Load the level so it's cached
        ao = SceneManager.LoadSceneAsync("level1");
        ao.allowSceneActivation = false;
        // Resetting timeScale to 1 lets Time.deltaTime advance, so the delay in Update can pass
        // and enable the buttons.
        Time.timeScale = 1;

        delay = 0;
        enableEvents = false;
    }

    void Update()
    {
        if (delay > 0.05f)
        {
            enableEvents = true;
        }
        else
        {
            delay += Time.deltaTime;
        }
    }

    public void play()
    {
        if (enableEvents)
        {
            playerData pdata = GameObject.Find("playerData").GetComponent<playerData>();
            // Sets level 1 on the playerData component found in the scene before the preloaded
            // scene is activated.
            pdata.level = 1;
            ao.allowSceneActivation = true;
        }
    }

	public void moreApps()
    {
        if (enableEvents)
        {
            Application.OpenURL("https://itunes.apple.com/cz/developer/example-developer/id1000000000");
        }
    }

    public void showHowto()
    {
        if (enableEvents)
        {
            SceneManager.LoadScene("tutorial");
        }
    }

    public void showStats()
    {
        if (enableEvents)
        {
            SceneManager.LoadScene("statistics");
        }
    }

    public void changeMute(bool val)
    {
        playerData.pData.setMute(val);
    }
}
