/*
 * Drives the player's tank. While the game is not paused, Update turns keyboard, touch-drag or
 * mouse-drag input into two speeds: speedY raises or lowers the gun through the GunAngle property,
 * and speedX yaws the turret within restrictRotation degrees of its zero heading. ReloadTime
 * counts down each frame, and Fire launches a shell prefab from the barrel, resets the countdown
 * to restartReloadTime and sets this tank as the shell's impact source. Awake reads upgrade levels
 * from playerData to scale reload time, damageMultiplier, damageDivider and deflectionRange. OnGUI
 * copies the angle, health and reload progress onto the UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class TankControl : MonoBehaviour, IImpact, ITakeDamage {
	public GameObject shell;
	public GameObject explosionPrefab;
	private Transform spawn;
    private Text angleLabel;
    private Transform turret;
    private Transform gun;
    private float gunAngle;
    /// <summary>
    /// Turret yaw limit in degrees on each side of zero, so the yaw stays in [0, restrictRotation]
    /// or [360 - restrictRotation, 360).
    /// </summary>
    public float restrictRotation = 90f;
	private float startX;
	private float startY;
    private float maxGunAngle = 35f;
	private float reloadTime;
	private Game game;
    /// <summary>
    /// The value in seconds that ReloadTime is reset to after each shot; Awake shortens it by 8%
    /// per reloading level.
    /// </summary>
    private float restartReloadTime = 7f;
    private float userSensitivity;
    private float speedX;
    private float speedY;
    /// <summary>
    /// When set, the next Update clears it and skips that whole frame's input.
    /// </summary>
    public bool pauseJustEnded;
	private float sensitivity = 1f;
    private float maxSpeedX = 40f;
    private float maxSpeedY = 10f;
    public float damageMultiplier = 1f;
    public float damageDivider = 1f;
    public float deflectionRange = 0.97f;
    private AudioSource gunFire;

    private int controlsLeft;
    private int controlsTop;

	/// <summary>
	/// Holds each touch's position from the previous frame, so each frame's delta measures only the
	/// latest movement.
	/// </summary>
	private Vector2 []startPos = new Vector2[10];
	private Vector2 []lastSpeed = new Vector2[10];
    private Slider healthBar;
    private Slider angleSlider;
    private Slider fireButton;
    private float velocity = 4f;

    private float GunAngle
    {
        get { return gunAngle; }
        // Values of zero or below are ignored, so the gun keeps its last angle. Values at or above
        // maxGunAngle clamp to it, so 36 becomes 35.
        set
        {
            if(value > 0)
            {
                if(value >= maxGunAngle)
                {
                    gunAngle = maxGunAngle;
                }
                else
                {
                    gunAngle = value;
                }
                gun.transform.localEulerAngles = new Vector3(-gunAngle, 0, 0);
            }
        }
    }

    private float health = 100f;
    public float Health
    {
        get
        {
            return health;
        }
        // Each assignment that leaves health at or below zero calls game.playerDeath, including
        // later hits after the first.
        set
        {
            health = value;
            if(health <= 0)
            {
                game.playerDeath();
            }
        }
    }

    public float ReloadTime
    {
        get
        {
            return reloadTime;
        }
        // Clamped at 0 so the per-frame countdown stops there and the fire slider reads 0 once the
        // gun is ready.
        set
        {
            reloadTime = value;
            if(reloadTime <= 0)
            {
                reloadTime = 0;
            }
        }
    }

	void Awake() {
        spawn = transform.Find("base/turret/gun/barrel");
        gun = transform.Find("base/turret/gun");
        gunFire = GetComponent<AudioSource>();
        turret = transform.Find("base/turret");
        fireButton = GameObject.Find("FireButton").GetComponent<Slider>();
        angleLabel = GameObject.FindGameObjectWithTag("angleText").GetComponent<Text>();
        angleSlider = GameObject.Find("angleSlider").GetComponent<Slider>();
        GunAngle = 15f;
        gun.transform.localEulerAngles = new Vector3(-gunAngle, 0, 0);
        game = GameObject.Find("GameController").GetComponent<Game>();
        // Scales touch deltas by screen density relative to 163 dpi, so drags of the same physical
        // length give similar speeds; at 326 dpi the factor is 2.
        sensitivity = Screen.dpi / 163f;
        // Each reloading level multiplies the 7 s reload by 0.92; at level 2 it is 7 × 0.8464 ≈
        // 5.92 s.
        for(int i=0; i<playerData.pData.reloadingLevel; i++)
        {
            restartReloadTime *= 0.92f;
        }

        // Each damage level adds a smaller step: 0.1, then 0.092, then 0.08464. At level 2 the
        // multiplier is 1.192.
        float toAdd = 0.1f;
        for(int i=0; i<playerData.pData.damageLevel; i++)
        {
            damageMultiplier += toAdd;
            toAdd *= 0.92f;
        }

        // Each health level cuts the incoming-damage factor by 5%; level 3 gives 0.95³ ≈ 0.857.
        for(int i=0; i<playerData.pData.healthLevel; i++)
        {
            damageDivider *= 0.95f;
        }

        for(int i=0; i<playerData.pData.deflectionLevel; i++)
        {
            deflectionRange *= 0.96f;
        }

        // Touches right of 70% of the width and below 40% of the height are skipped in Update,
        // because touch y counts up from the bottom. That bottom-right corner never steers the
        // gun.
        controlsLeft = (int)(Screen.width * 0.7);
        controlsTop = (int)(Screen.height * 0.4);

        HealthbarInit();
	}

    void Update() {
        if(pauseJustEnded)
        {
            pauseJustEnded = false;
            return;
        }

        if(!game.paused)
        {
            // Speeds restart at zero each frame, and later sources overwrite earlier ones. S beats
            // W, D beats A, and touch or mouse input overrides keys. Shift triples the key speeds.
            speedX = 0;
            speedY = 0;
            float mul = 1;

            if(Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
            {
                mul = 3;
            }

            if(Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
            {
                speedY = maxSpeedY * mul;
            }

            if(Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
            {
                speedY = -maxSpeedY * mul;
            }

            if(Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
            {
                speedX = -maxSpeedX * mul;
            }

            if(Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
            {
                speedX = maxSpeedX * mul;
            }


            int i;

            if (Input.touchCount > 0) // nejakej dotek se deje
			{
                // startPos and lastSpeed hold 10 slots, indexed by touch order.
                for(i=0; i<Input.touchCount; i++)
                {
                    if(Input.GetTouch(i).position.x > controlsLeft && Input.GetTouch(i).position.y < controlsTop)
                    {
                        continue;
                    }
                    // prvni dotek, nastavit odkud to zacalo
                    if (Input.GetTouch(i).phase == TouchPhase.Began) {
                        startPos[i] = Input.GetTouch(i).position;
                        lastSpeed[i] = Vector2.zero;

                    } else {
                        // The delta is measured from the position stored last frame, and the
                        // current position is then stored for the next frame.
                        Vector2 delta = Input.GetTouch(i).position - startPos[i];

                        startPos[i] = Input.GetTouch(i).position;

                        // avarage system
                        Vector2 avg = delta*(sensitivity*playerData.pData.sensitivity) / Time.deltaTime;
                        // Example: a 10 px drag in 1/60 s at both sensitivities 1 gives 600 / 85 ≈
                        // 7.06 for x, and half of that, ≈ 3.53, for y.
                        avg /= 85;
                        avg.y = avg.y / 2;
                        // A frame with no movement reuses the previous non-zero speed once and
                        // then clears it. Only a second still frame in a row yields zero speed.
                        if(avg == Vector2.zero)
                        {
                            if(lastSpeed[i] != Vector2.zero)
                            {
                                avg = lastSpeed[i];
                                lastSpeed[i] = Vector2.zero;
                            }
                        }else
                        {
                            lastSpeed[i] = avg;
                        }

                        // With several touches, the last touch processed sets both speeds.
                        speedY = avg.y;
                        speedX = avg.x;

                        if (speedY > 0) {
                            speedY = Mathf.Min (speedY, maxSpeedY);
                        }
                        if (speedY < 0) {
                            speedY = Mathf.Max (speedY, -maxSpeedY);
                        }

                        if (speedX > 0) {
                            speedX = Mathf.Min (speedX, maxSpeedX);
                        }
                        if (speedX < 0) {
                            speedX = Mathf.Max (speedX, -maxSpeedX);
                        }
                    }
                }



			} else if(Input.GetMouseButton(0)) // na desktopu
			{
				speedY = Input.GetAxis("Mouse Y") * maxSpeedY;
				speedX = Input.GetAxis("Mouse X") * maxSpeedX;
			
			}
		
			// nastaveni rychlosti

            float newTargetX = 0;
            // speedY is in degrees per second. Holding W raises the gun 10°/s, or 30°/s with
            // shift, until it reaches 35°.
            GunAngle += Time.deltaTime * speedY;
			newTargetX += Time.deltaTime * speedX;


            Vector3 oldRot = turret.localEulerAngles;
            // Yaw below 180 is the right side, where only rightward steps are trimmed. At 80° with
            // a limit of 90, a +15 step becomes +10.
            if (oldRot.y < 180)
            {
                if (newTargetX > 0)
                {
                    if ((newTargetX + turret.localEulerAngles.y) > restrictRotation)
                    {
                        newTargetX = restrictRotation - turret.localEulerAngles.y;
                    }
                }
            }
            else
            {
                // On the left side the floor is 360 - restrictRotation. At 275 with a limit of 90,
                // a -10 step becomes 360 - 275 - 90 = -5.
                if (newTargetX < 0)
                {
                    if ((newTargetX + turret.localEulerAngles.y) < (360 - restrictRotation))
                    {
                        newTargetX = (360 - turret.localEulerAngles.y - restrictRotation);
                    }
                }
            }

            newTargetX += turret.localEulerAngles.y;
            turret.localEulerAngles = new Vector3(turret.localEulerAngles.x, newTargetX, turret.localEulerAngles.z);

            ReloadTime -= Time.deltaTime;


            if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.JoystickButton14))
            {
                if (ReloadTime <= 0)
                {
                    Fire();
                }
            }
            
        }
    }

    void OnGUI()
    {
        angleLabel.text = GunAngle.ToString("F1") + " °";
        angleSlider.value = GunAngle;
        healthBar.value = (int)Health;
        // Reads 1 just after a shot and falls to 0 when the gun can fire again.
        fireButton.value = ReloadTime / restartReloadTime;
    }

    /// <summary>
    /// Only this overload checks the reload; Fire(float) fires whatever ReloadTime is.
    /// </summary>
    public void Fire()
    {
        if (ReloadTime > 0) return;
        Fire(velocity);
        
    }

    public void Fire(float vel)
    {
        ReloadTime = restartReloadTime;
        // The direction from the gun pivot to the barrel tip gives the shell's heading.
        Vector3 v = spawn.position - gun.position;
        var cloned = Instantiate(shell, spawn.position, spawn.rotation);
        // Every shot increments totalShots and saves the player data.
        playerData.pData.totalShots++;
        playerData.pData.save();
       
        Destroy(Instantiate(explosionPrefab, spawn.position, spawn.rotation), 3.0f);
        gunFire.Play();
        // Launch speed grows with elevation. At 15° with vel 4, the shell leaves at (15 + 3) × 4 =
        // 72 units/s along the barrel.
        cloned.GetComponent<Rigidbody>().velocity = (gunAngle+3) * vel * v.normalized;
        // The shell reports its landing point back through ImpactPoint, which ignores it for this
        // tank.
        cloned.GetComponent<impact>().source = this;
        
    }

    public void zeroReloadTime()
    {
        ReloadTime = 0;
    }

    private void HealthbarInit()
    {
        healthBar = GameObject.Find("PlayerHealthBar").GetComponent<Slider>();
    }

    void TurretControl()
    {
        
    }

    public void TakeDamage(float dmg)
    {
        Health -= dmg;
    }

    public void ImpactPoint(Vector3 point)
    {
        return;
    }
}
