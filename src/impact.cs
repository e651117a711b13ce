/*
 * Shell behaviour. On the first trigger contact it finds every collider on m_TankMask within
 * m_ExplosionRadius, reports the hit point to source, and damages each collider that has both a
 * Rigidbody and ITakeDamage. It then spawns an explosion, freezes and hides the shell, destroys it
 * 1.2 s later, and scorches the terrain if the contact was a Terra. A shell that never touches
 * anything is destroyed 10 s after Start.
 */
using UnityEngine;

public class impact : MonoBehaviour {

    public GameObject explosionPrefab;
    public LayerMask m_TankMask;
    /// <summary>
    /// Assigned by the firing tank. It must be set before the first trigger contact, or ImpactPoint
    /// throws a NullReferenceException.
    /// </summary>
    public IImpact source;
    public float m_ExplosionRadius = 5;
    public float m_MaxDamage = 100;
    private Rigidbody rb;
    private MeshRenderer meshRenderer;
    private Game game;
    private TankControl tc;

    void Start() {
        Destroy(gameObject, 10.0f);
        rb = GetComponent<Rigidbody>();
        meshRenderer = gameObject.GetComponent<MeshRenderer>();
        game = GameObject.Find("GameController").GetComponent<Game>();
        // The player tank; its upgrade multipliers scale the splash damage.
        tc = GameObject.FindGameObjectWithTag("Player").GetComponent<TankControl>();
    }

    void Update() {

    }

    void OnTriggerEnter(Collider other) {
        Collider[] hitColliders = Physics.OverlapSphere(this.transform.position, m_ExplosionRadius, m_TankMask);

        source.ImpactPoint(this.transform.position);

        for (int i = 0; i < hitColliders.Length; i++) {
            Rigidbody targetRigidbody = hitColliders[i].GetComponent<Rigidbody>();

            if (!targetRigidbody)
                continue;

            ITakeDamage damageable = hitColliders[i].GetComponent<ITakeDamage>();

            if (damageable != null)
            {
                // The enemy whose collider the shell hit takes full damage; the others in the
                // radius take splash damage.
                if (other.tag == "Enemy" && hitColliders[i] == other)
                {
                    game.directHit();
                    damageable.TakeDamage(m_MaxDamage);
                } else
                {
                    float damage = CalculateDamage(targetRigidbody.gameObject.transform.position);
                    if (hitColliders[i].tag == "Enemy")
                    {
                        // Splash of at least 80% counts as a direct hit. With radius 5 that means
                        // within 1 unit, and it deals the full, unscaled m_MaxDamage.
                        if (damage >= 0.8 * m_MaxDamage)
                        {
                            game.directHit();
                            damageable.TakeDamage(m_MaxDamage);
                            continue;
                        }

                        // Only enemy splash is scaled by damageMultiplier. The truncated amount is
                        // added to totalDamage and saved for each enemy hit.
                        damage *= tc.damageMultiplier;
                        playerData.pData.totalDamage += (int)damage;
                        playerData.pData.save();
                    } else if (hitColliders[i].tag == "Player")
                    {
                        // Splash on the player is reduced by damageDivider.
                        damage *= tc.damageDivider;
                    }
                    damageable.TakeDamage(damage);
                }
            }
        }

        Vector3 impactPosition = this.transform.position;
        impactPosition.y += 1;
        
        Destroy(Instantiate(explosionPrefab, impactPosition, Quaternion.identity), 3.0f);
        // Freezing and disabling collisions stops further trigger calls while the explosion plays
        // out.
        rb.isKinematic = true;
        rb.detectCollisions = false;
        meshRenderer.enabled = false;

        Destroy(gameObject, 1.2f); //wait for explosion to appear

        Terra terra = other.GetComponent<Terra>();
        if (terra)
            terra.TerraForm(transform.position);
    }

    /// <summary>
    /// Damage falls off linearly with distance to the target's position. At 2 units with radius 5
    /// it is 0.6 × 100 = 60. Beyond the radius the value goes negative and is raised to 1.
    /// </summary>
    float CalculateDamage(Vector3 targetPosition) {
        Vector3 explosionToTarget = targetPosition - transform.position;
        float explosionDistance = explosionToTarget.magnitude;

        float relativeDistance = (m_ExplosionRadius - explosionDistance) / m_ExplosionRadius;
        float damage = relativeDistance * m_MaxDamage;

        damage = Mathf.Max(1, damage); //HIT AT LEAST FOR ONE

        return damage;
    }


}
