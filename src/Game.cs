using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Level controller on "GameController". Counts direct hits and kills, opens the win panel when
/// every enemy is dead, opens the upgrade shop when the player dies, and pauses the game.
/// </summary>
public class Game : MonoBehaviour {
    public bool paused;
    public int kills;
    public int fameGain;
    public GameObject winScreen;
    private int enemies;

    void Start() {
        enemies = GameObject.FindGameObjectsWithTag("Enemy").Length;
    }

    public void directHit() {
        playerData.pData.directHits++;
    }

    public void enemyDeath() {
        kills++;
        // A kill is worth 25 fame.
        fameGain += 25;
        playerData.pData.fame += 25;
        playerData.pData.totalFame += 25;
        playerData.pData.totalKills++;
        playerData.pData.save();

        // winControl shows the result, adds the level bonus and preloads the next level.
        if (kills == enemies) {
            winScreen.SetActive(true);
        }
    }

    public void playerDeath() {
        playerData.pData.save();
        PlayerPrefs.Save();
        SceneManager.LoadScene("upgrade");
    }

    public void pause() {
        paused = true;
        Time.timeScale = 0;
    }

    public void resume() {
        paused = false;
        Time.timeScale = 1;
        GameObject.FindGameObjectWithTag("Player").GetComponent<TankControl>().pauseJustEnded = true;
    }
}
