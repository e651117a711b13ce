/*
 * Drives a Rigidbody. Holding the mouse button accelerates it forward at 2 units/s² up to maxSpeed
 * and steers with mouse X; releasing it slows the body to a stop. FixedUpdate applies both through
 * MovePosition and MoveRotation. A and D turn the turret 1° per frame, so the turret's rate
 * depends on frame rate.
 */
using UnityEngine;

public class movement : MonoBehaviour
{
	public float maxSpeed = 4f;
    private float rotationSpeed = 90f;
	private float Speed;
	private Rigidbody rigid;
    private Transform turret;
	private float turnInput;
    Vector3 rotation;
	
    void Awake()
    {
		rigid = GetComponent<Rigidbody>();
		
	}
	void Start()
	{
		turnInput = 0;
		Speed = 0;
		turret = transform.Find("turret");
        rotation = new Vector3(0, 0, 0);

	}
	
	void Update()
	{

		if(Input.GetMouseButton(0)) {
			turnInput = Input.GetAxis("Mouse X");
			if(Speed<maxSpeed){
				Speed += Time.deltaTime*2;
			}else{
				Speed = maxSpeed;
			}
		} else {
			turnInput = 0;
			Speed -= Time.deltaTime*2;
			if(Speed<0){
				Speed = 0;
			}
		}

		if(Input.GetKey(KeyCode.A))
		{
			rotation.y = -1;
			turret.transform.Rotate(rotation);
		}

		if(Input.GetKey(KeyCode.D))
		{
            rotation.y = 1;
			turret.transform.Rotate(rotation);
		}
	}
	
	void FixedUpdate()
	{
        Move();
        Turn();
    }

    void Move()
    {
        Vector3 movement = transform.forward * Speed * Time.fixedDeltaTime;

        rigid.MovePosition(rigid.position + movement);
    }

    void Turn()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the body turns at
        // turnInput × 90° per second.
        float turnRotation = turnInput * rotationSpeed * Time.deltaTime;
        Quaternion newRotation = Quaternion.Euler(0f, turnRotation, 0f);
        rigid.MoveRotation(rigid.rotation * newRotation);
    }


}
