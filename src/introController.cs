/*
 * Timed intro. It fills the text1 image to 0.15, 0.65 and then 1 after 2.5 s, 2 s and 3 s, and
 * calls skip after 4.5 s more. Any key, mouse button, touch or joystick button 14 calls skip at
 * once. skip opens the tutorial while the firstRun preference is positive or absent, and the menu
 * otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class introController : MonoBehaviour {

    private Image intro;
    private float introTime;
    private int introState;

	// Use this for initialization
	void Start () {
        intro = GameObject.Find("text1").GetComponent<Image>();
        intro.fillAmount = 0;
        introTime = 0;
        introState = 0;
    }
	
	// Update is called once per frame
	void Update () {
        // introTime restarts at 0 at each state change, so each threshold counts from the previous
        // step.
        introTime += Time.deltaTime;

        switch (introState) {
            case 0:
                if(introTime >= 2.5f) {
                    introState += 1;
                    introTime = 0;
                    intro.fillAmount = 0.15f;
                }
                break;
            case 1:
                if(introTime >= 2f) {
                    introState += 1;
                    introTime = 0;
                    intro.fillAmount = 0.65f;
                }
                break;
            case 2:
                if(introTime >= 3f) {
                    introState += 1;
                    introTime = 0;
                    intro.fillAmount = 1;
                }
                break;
            case 3:
                if(introTime >= 4.5f) {
                    introState = 0;
                    introTime = 0;
                    this.skip();
                }
                break;
        }



        if (Input.anyKeyDown || Input.GetMouseButton(0) || Input.touchCount > 0 || Input.GetKeyDown(KeyCode.JoystickButton14))
        {
            this.skip();
        }
	}

    void skip()
    {
        // The default of 1 sends a player with no stored firstRun value to the tutorial.
        int isFirstRun = PlayerPrefs.GetInt("firstRun", 1);

        if (isFirstRun > 0)
        {
            SceneManager.LoadScene("tutorial");
        } else
        {
            SceneManager.LoadScene("menu");
        }
    }
}
