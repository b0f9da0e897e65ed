using UnityEngine;

public class Cursor : MonoBehaviour {

    public float cameraDistanceMax = 20f;
    public float cameraDistanceMin = 5f;
    public float cameraDistance = 10f;
    
    public float scrollSpeed = 0.5f;


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Adds scroll input and then clamps to [5, 20]; this script only stores the distance.
        cameraDistance += Input.GetAxis("Mouse ScrollWheel")* scrollSpeed;
        cameraDistance = Mathf.Clamp(cameraDistance, cameraDistanceMin, cameraDistanceMax);
	}
}
