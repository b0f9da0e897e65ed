/*
 * Keeps this UI element over the gun's btnposition point by projecting that point to screen
 * coordinates every physics step.
 */
using UnityEngine;

public class Buttonmove : MonoBehaviour {

    Transform fireBtnPosition;
    Transform muzzleflashposition;

    // Use this for initialization
    void Start () {

        fireBtnPosition = GameObject.FindGameObjectWithTag("Player").transform.FindChild("base").transform.FindChild("btnposition");

    }
	
	void FixedUpdate ()
    {
        transform.position = Camera.main.WorldToScreenPoint(fireBtnPosition.position);
	}
}
