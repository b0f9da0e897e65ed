using UnityEngine;
using UnityEngine.EventSystems;

public class SelectOnInput : MonoBehaviour {

    public EventSystem events;
    public GameObject selected;
    bool button;

    // Use this for initialization
    void Start ()
    {
	
	}

    // Update is called once per frame
    void Update ()
    {
        // Selects "selected" the first time vertical input arrives, so keys and gamepads can move
        // through the menu.
        if (Input.GetAxisRaw ("Vertical") !=0 && button == false)
        {
            events.SetSelectedGameObject(selected);
            button = true;
        }
	}

    private void OnDisable()
    {
        // Resets the flag so the next enable selects again.
        button = false;
    }
}
