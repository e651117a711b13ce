using UnityEngine;

/// <summary>
/// Enemy tank. Fires a shell at the player every reloadTime seconds while the game runs, scattered
/// by the player's deflection range, and reports its death to Game.
/// </summary>
public class EnemyControl : MonoBehaviour, IImpact, ITakeDamage {
    public GameObject shell;
    public GameObject explosionPrefab;
    public float reloadTime = 7f;
    private float reload;
    private float health = 100f;
    private Transform barrel;
    private Game game;
    private TankControl tc;

    void Start() {
        reload = reloadTime;
        barrel = transform.Find("barrel");
        game = GameObject.Find("GameController").GetComponent<Game>();
        tc = GameObject.FindGameObjectWithTag("Player").GetComponent<TankControl>();
    }

    void Update() {
        if (game.paused) return;

        reload -= Time.deltaTime;
        if (reload > 0) return;
        reload = reloadTime;

        Vector3 toPlayer = tc.transform.position - barrel.position;
        toPlayer.y = 0;
        // On flat ground a shell launched at 45 degrees with speed sqrt(distance * gravity) lands
        // that distance away. A smaller deflection range scatters the distance wider.
        float distance = toPlayer.magnitude * Random.Range(tc.deflectionRange, 2 - tc.deflectionRange);
        float speed = Mathf.Sqrt(distance * -Physics.gravity.y);
        Vector3 velocity = (toPlayer.normalized + Vector3.up) * (speed * Mathf.Sqrt(0.5f));

        GameObject cloned = Instantiate(shell, barrel.position, barrel.rotation);
        cloned.GetComponent<Rigidbody>().velocity = velocity;
        cloned.GetComponent<impact>().source = this;
    }

    /// <summary>
    /// Only the hit that takes health to zero or below counts the kill.
    /// </summary>
    public void TakeDamage(float dmg) {
        if (health <= 0) return;

        health -= dmg;
        if (health <= 0) {
            game.enemyDeath();
            Destroy(Instantiate(explosionPrefab, transform.position, Quaternion.identity), 3.0f);
            Destroy(gameObject);
        }
    }

    public void ImpactPoint(Vector3 point) {
        return;
    }
}
