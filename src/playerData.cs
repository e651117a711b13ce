/*
 * Keeps a single player-progress object alive across scene loads. Awake loads currency, upgrade
 * levels, sensitivity, mute and lifetime statistics from PlayerPrefs, and save writes them back.
 * Other scripts reach the object through the static pData field and change its fields directly.
 * setMute applies the volume, saves and flushes to disk. setSensitivity only sets its key.
 */
using UnityEngine;
using UnityEngine.UI;

public class playerData : MonoBehaviour
{
    public static playerData pData;
    public int fame;
    public int reloadingLevel;
    public int damageLevel;
    public int healthLevel;
    public int deflectionLevel;
	public float sensitivity;
	public int totalFame;
	public int totalKills;
	public int directHits;
	public int totalShots;
	public int totalDamage;
	public int level;
	public int firstRun;
	public int mute;

    void Awake()
    {

        // The first instance claims the static slot and survives scene changes. Any later copy
        // destroys itself, so the fields loaded here stay authoritative.
        if (pData == null)
        {
            DontDestroyOnLoad(gameObject);
            pData = this;
            fame = PlayerPrefs.GetInt("fame",0);

            reloadingLevel = PlayerPrefs.GetInt("reloadingLevel", 0);
            damageLevel = PlayerPrefs.GetInt("damageLevel", 0);
            healthLevel = PlayerPrefs.GetInt("healthLevel", 0);
            deflectionLevel = PlayerPrefs.GetInt("deflectionLevel", 0);

			sensitivity = PlayerPrefs.GetFloat ("sensitivity", 1.5f);

			// This defaults to 1 until any call to save stores 0.
			firstRun = PlayerPrefs.GetInt ("firstRun", 1);

			totalFame = PlayerPrefs.GetInt ("totalFame", 0);
			totalKills = PlayerPrefs.GetInt ("totalKills", 0);
			directHits = PlayerPrefs.GetInt ("directHits", 0);
			totalShots = PlayerPrefs.GetInt ("totalShots", 0);
			totalDamage = PlayerPrefs.GetInt ("totalDamage", 0);

			mute = PlayerPrefs.GetInt ("mute", 0);
			// A mute of 1 gives volume 0, and 0 gives full volume.
			AudioListener.volume = mute > 0 ? 0 : 1;

			// Level is not persisted, so it restarts at 1 on every launch.
			level = 1;
        }
        else if (pData != this)
        {
            DestroyImmediate(gameObject);
            return;
        }
    }

	public void setSensitivity(float val) {
		sensitivity = val;
		PlayerPrefs.SetFloat ("sensitivity", sensitivity);
	}

	public void setMute(bool m) {

		if (m)
		{
			mute = 1;
		} else {
			mute = 0;
		}
		AudioListener.volume = mute > 0 ? 0 : 1;
		save ();
		// save only stages the keys, and this call writes them to disk.
		PlayerPrefs.Save ();
	}

	public void save() {

		PlayerPrefs.SetInt("fame",this.fame);
		PlayerPrefs.SetInt("reloadingLevel", reloadingLevel);
		PlayerPrefs.SetInt("damageLevel", damageLevel);
		PlayerPrefs.SetInt("healthLevel", healthLevel);
		PlayerPrefs.SetInt("deflectionLevel", deflectionLevel);
		PlayerPrefs.SetFloat ("sensitivity", sensitivity);

		PlayerPrefs.SetInt ("totalFame", totalFame);
		PlayerPrefs.SetInt ("totalKills", totalKills);
		PlayerPrefs.SetInt ("directHits", directHits);
		PlayerPrefs.SetInt ("totalShots", totalShots);
		PlayerPrefs.SetInt ("totalDamage", totalDamage);

		// Any save, whatever triggers it, marks the first run as done.
		PlayerPrefs.SetInt ("firstRun", 0);

		PlayerPrefs.SetInt ("mute", mute);

	}
}
