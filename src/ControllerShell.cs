/*
 * Spawns a Shell copy at spawnpoint every 0.1 s while the left mouse button is held; FixedUpdate
 * samples the button into fire, and an endless coroutine started in Start polls that flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ControllerShell : MonoBehaviour {

    public GameObject Shell;
    public Transform spawnpoint;
    bool fire;
    
	// Use this for initialization
	void Start () {

        StartCoroutine(SpawnShell());

	}

    void FixedUpdate()
    {
        if (Input.GetMouseButton(0))
        {
            fire = true;
        }
        else
        {
            fire = false;
        }

    }

    IEnumerator SpawnShell()
    {

        while (true)
        {
            yield return new WaitForSeconds(0.1f);

            if (fire)
            {
                Instantiate(Shell, spawnpoint.position, Quaternion.identity);

            }
        }
         
    }
}
