/*
 * Launches this projectile on an arc toward the object named target as soon as it starts, then
 * destroys it after bullet seconds. Launch faces the target and sets the Rigidbody velocity once,
 * and physics gravity does the rest.
 */
using UnityEngine;

public class ThrowSimulation : MonoBehaviour
{
    public Transform Target; // The object to aim at.
    public float firingAngle; // The desired firing angle.
    public float gravity = 9.8f;
    public Transform Projectile;
    public float bullet = 5;
    private Transform myTransform;
    private AudioSource bulletdrop;
    private Rigidbody rb;
    public GameObject ground;
    public bool isground;


    void Awake()
    {
        myTransform = transform;
        Target = GameObject.Find("target").transform;
        bulletdrop = GetComponent<AudioSource>();
        rb = GetComponent<Rigidbody>();
        ground = GameObject.FindGameObjectWithTag("Ground");
    }

    // Use this for initialization
    void Start()
    {
        Launch();
    }

	// Update is called once per frame
	void Update ()
    {
    }
    

    void Launch()
    {
        Vector3 p = transform.position;
        Vector3 t = Target.position;
        float Distance = Vector3.Distance(p, t);

        transform.LookAt(t);

        // Range formula solved for speed, v = sqrt(d·g / sin 2θ), using Physics.gravity; d 10, g
        // 9.81 and θ 45° give about 9.9; firingAngle must lie strictly between 0 and 90.
        float velocity = Mathf.Sqrt(Distance * -Physics.gravity.y / Mathf.Sin((Mathf.PI / 180) * firingAngle * 2));

        float Vx = velocity * Mathf.Sin((Mathf.PI / 180) * firingAngle);
        float Vz = velocity * Mathf.Cos((Mathf.PI / 180) * firingAngle);
        // The rising part goes to y and the forward part to z, so after LookAt the shot points at
        // the target, tilted up by firingAngle.
        Vector3 localVelocity = new Vector3(0f, Vx, Vz);
        Vector3 globalVelocity = transform.TransformDirection(localVelocity);

        // Add velocity to the projectile.
        GetComponent<Rigidbody>().velocity = globalVelocity;

        Destroy(gameObject, bullet);
        
    }
}
