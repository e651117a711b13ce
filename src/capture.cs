using UnityEngine;

public class capture : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Runs once when the object starts, writing the image to a relative file name.
        Application.CaptureScreenshot("shot.png");
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
