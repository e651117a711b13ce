/*
 * On the win screen, adds a reward of 50 × level to fame and advances the level counter. It starts
 * loading the next level scene in the background but holds activation until a click, a touch or
 * joystick button 14.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class winControl : MonoBehaviour {

	Game game;

	AsyncOperation ao;

	int maxLevel = 2;

	// Use this for initialization
	void Start () {
       
		// This overwrites the initializer: maxLevel is the build scene count minus 7.
		maxLevel = SceneManager.sceneCountInBuildSettings - 7;
		game = GameObject.Find ("GameController").GetComponent<Game>();
		GameObject.Find ("data").GetComponent<Text> ().text = game.kills + "\n" + game.fameGain + "\n" + (50 * playerData.pData.level);
		playerData.pData.fame += 50 * playerData.pData.level;
		playerData.pData.totalFame += 50 * playerData.pData.level;

		// Wraps around. With maxLevel 3, level 2 loads level3, and level 3 loads level1.
		int nextLevel =  (playerData.pData.level % maxLevel) + 1;
		playerData.pData.level++;

		ao = SceneManager.LoadSceneAsync ("level" + nextLevel);
		ao.allowSceneActivation = false;
    }
	
	// Update is called once per frame
	void Update () {

		if (Input.GetMouseButtonUp(0) || Input.touchCount > 0 || Input.GetKeyUp(KeyCode.JoystickButton14)) {

			// Once allowed, the held scene switches in as soon as loading completes.
			ao.allowSceneActivation = true;

			GameObject.Find ("ready").GetComponent<Text> ().text = "Loading...";
		}

	}
}
