using UnityEngine;
using UnityEngine.SceneManagement;

public class skip : MonoBehaviour {

	float delay;

	// Use this for initialization
	void Start () {
		delay = 0.0f;
	}
	
	// Update is called once per frame
	void Update () {

		// Ignores input for the first 0.1 seconds so a press that opened this scene does not skip
		// it at once.
		if (delay > 0.1f) {
			if ((Input.anyKeyDown) || (Input.GetMouseButtonDown (0)) || (Input.touchCount > 0 && Input.GetTouch (0).phase == TouchPhase.Began)) {
				SceneManager.LoadScene("menu");
			}
		}
		delay += Time.deltaTime;
	}
}
