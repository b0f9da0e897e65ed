/*
 * Turns the gun about its local up axis at speed degrees per second while a right or left button
 * is held; the Down and Up methods set and clear the flags, and holding both cancels out.
 */
using UnityEngine;

public class RotateGun : MonoBehaviour {


    public float speed;
    bool isleft;
    bool isright;

	// Use this for initialization
	void Start ()
    {


	}
	
	// Update is called once per frame
	void Update ()
    {
        if (isright)
        {
            transform.Rotate(Vector3.up * speed * Time.deltaTime);
        }

        if (isleft)
        {
            transform.Rotate(Vector3.up * -speed * Time.deltaTime);
        }

    }


    public void RightDown()
    {
        isright = true;
    }
    public void RightUp()
    {
        isright = false;
    }

    public void LeftDown()
    {
        isleft = true;
    }
    public void LeftUp()
    {
        isleft = false;
    }




}
