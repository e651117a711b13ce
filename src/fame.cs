using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows fame once in Start; the label is not refreshed after that.
/// </summary>
public class fame : MonoBehaviour {
    private Text fameLabel;
    private playerData pData;

	// Use this for initialization
	void Start () {
        pData = GameObject.Find("playerData").GetComponent<playerData>();
        fameLabel = GameObject.Find("fame").GetComponent<Text>();
        fameLabel.text = "Fame: " + pData.fame;
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
