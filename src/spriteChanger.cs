using UnityEngine;
using UnityEngine.UI;

public class spriteChanger : MonoBehaviour {

    public Sprite otherBG;
    public Sprite tvOSBG;

    Image thisImage;

    bool loaded;

	// Use this for initialization
	void Start () {
        thisImage = GetComponent<Image>();
    }
	
	// Update is called once per frame
	void Update () {
	
        // Assigns the sprite once on the first frame; tvOSBG is never used here.
        if (!loaded)
        {
            loaded = true;

            thisImage.sprite = otherBG;
        }
	}
}
