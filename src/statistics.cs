/*
 * Shows the lifetime statistics from playerData in one text, one value per line. It returns to the
 * menu when fire, submit, a click or a touch is released after a short delay.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class statistics : MonoBehaviour {

	playerData pData;

	float delay;

	// Use this for initialization
	void Start () {

		pData = playerData.pData;

		GameObject.Find ("stats").GetComponent<Text>().text = pData.totalFame + "\n" + pData.totalKills + "\n" + pData.directHits + "\n" + pData.totalShots + "\n" + pData.totalDamage;

		delay = 0.0f;

		// Time.deltaTime is scaled, so without a timeScale of 1 the delay below would not grow.
		Time.timeScale = 1.0f;
	}
	
	// Update is called once per frame
	void Update () {

		// The 0.1 second wait ignores input released during the first frames of the scene.
		if (delay > 0.1f) {
			if ((Input.GetButtonUp ("Fire1")) || (Input.GetButtonUp ("Submit")) || (Input.GetMouseButtonUp (0)) || (Input.touchCount > 0 && Input.GetTouch (0).phase == TouchPhase.Ended)) {
				SceneManager.LoadScene("menu");
			}

		}

		delay += Time.deltaTime;

	}
}
