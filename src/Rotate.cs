/*
 * Spins this barrel about its local z axis by 45 degrees times speed each frame: speed is 2 while
 * the parent Controller fires and winds down afterwards.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {

    Controller controller;
    public float speed;




    // Use this for initialization
    void Start () {
        controller = GetComponentInParent<Controller>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (controller.fire)
        {
            speed = 2f;
            BarrelRotate();
        }
        else
        {
            if (speed > 0.2)
            {
                speed -= Time.deltaTime;
                BarrelRotate();
            }
            // Once speed falls below 0.3 it is set to zero, which ends the spin.
            if (speed < 0.3)
            {
                speed = 0;
            }

        }

    }

    public void BarrelRotate()
    {

        transform.Rotate(new Vector3(0, 0, 45) * speed);

    }


}
