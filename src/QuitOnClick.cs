/*
 * Exposes Quit, which closes the application; the other Unity callbacks are empty.
 */
using UnityEngine;

public class QuitOnClick : MonoBehaviour {


	// Use this for initialization
	void Awake () {
	}
	
    public void Quit()
    {
        Application.Quit();
    }

	void Start ()
    {
	}

    void Update()
    {
		
	}
}
