/*
 * Drives the settings and skin menu. At start it finds the tagged gun parts and keeps one skin
 * button raised 15 units above the rest. ChangeSkin swaps the barrel, base and clip materials for
 * the select entry at a button index. Each of the smoke, vibration and sound toggles flips a pair
 * of on/off indicator objects and writes 1 or 0 under a PlayerPrefs key. Start calls OnOff to show
 * the stored values again. Controller and the shell scripts read the same keys, so the key names
 * and the 1/0 values are shared state.
 */
using UnityEngine;
using UnityEngine.UI;


[System.Serializable]
public class SkinSelect
{
    /// <summary>
    /// Material given to the object tagged Barrel when this entry is chosen; bases and clip work
    /// the same way for the Base and Clip objects.
    /// </summary>
    public Material barrel;
    public Material bases;
    public Material clip;

    private Vector3 screenPoint;
}


public class ButtonHandler : MonoBehaviour {

    Controller controller;

    public SkinSelect[] select;

    GameObject miniGun;
    GameObject barrel;
    GameObject bases;
    GameObject clip;

    public GameObject[] buttons;
    /// <summary>
    /// Index into buttons of the one raised button; it starts at 0, so Start raises the first
    /// button.
    /// </summary>
    int raisedButton;

    public bool issmoke;
    public bool isflash;
    public bool isvibrate;
    public bool issounds;
    public bool istexture;



    bool reloading;
    Animator reloadAnim;
    public GameObject reload;
    public GameObject textureon;
    public GameObject textureoff;
    public GameObject flashon;
    public GameObject flashoff;
    public GameObject vibrateon;
    public GameObject vibrateoff;
    public GameObject smokeon;
    public GameObject smokeoff;
    public GameObject soundson;
    public GameObject soundsoff;


    // Use this for initialization
    void Start () {
        // Each lookup returns one active object with the tag; ChangeSkin needs the Barrel, Base
        // and Clip objects to exist and carry a MeshRenderer.
        miniGun = GameObject.FindGameObjectWithTag("Player");
        barrel = GameObject.FindGameObjectWithTag("Barrel");
        bases = GameObject.FindGameObjectWithTag("Base");
        clip = GameObject.FindGameObjectWithTag("Clip");
        // Raises the initially selected button by 15 so that the next ChangeSkin, which lowers the
        // old button by 15, returns it to its base height.
        buttons[raisedButton].transform.position = new Vector3(buttons[raisedButton].transform.position.x, buttons[raisedButton].transform.position.y + 15f, buttons[raisedButton].transform.position.z);
        controller = GetComponentInParent<Controller>();
        // Shows the stored toggle states by switching the indicator objects.
        OnOff();




    }


    /// <summary>
    /// One index picks both the button to raise and the select entry, so buttons and select must
    /// line up and index must be in range for both.
    /// </summary>
    public void ChangeSkin(int index)
    {
        ChangePosition(index);

        barrel.GetComponent<MeshRenderer>().material = select[index].barrel;
        bases.GetComponent<MeshRenderer>().material = select[index].bases;
        clip.GetComponent<MeshRenderer>().material = select[index].clip;

    }

    /// <summary>
    /// Raises the new button before lowering the old one; when index equals raisedButton both moves
    /// hit the same button, e.g. y 115 goes to 130 and back to 115, so it stays raised.
    /// </summary>
    void ChangePosition(int index)
    {
        //Select Button Up
        buttons[index].transform.position = new Vector3(buttons[index].transform.position.x, buttons[index].transform.position.y + 15f, buttons[index].transform.position.z);
        //Unselect Button Down
        buttons[raisedButton].transform.position = new Vector3(buttons[raisedButton].transform.position.x, buttons[raisedButton].transform.position.y - 15f, buttons[raisedButton].transform.position.z);
        // store index
        raisedButton = index;
    }


    public void SmokeEffect()
    {

        // An active off indicator means the setting is off, so this call turns it on; the
        // indicator pair, issmoke and the stored key always change together.
        if (smokeoff.activeSelf == true)
        {
            smokeon.SetActive(true);
            smokeoff.SetActive(false);
            issmoke = true;
            PlayerPrefs.SetInt("issmoke", 1);

        }
        else
        {
            smokeon.SetActive(false);
            smokeoff.SetActive(true);
            issmoke = false;
            PlayerPrefs.SetInt("issmoke", 0);

        }
    }
    /// <summary>
    /// Same toggle pattern under the isvibrate key, which Controller checks before calling
    /// Handheld.Vibrate.
    /// </summary>
    public void VibrationEffect()
    {
        if (vibrateoff.activeSelf == true)
        {
            vibrateon.SetActive(true);
            vibrateoff.SetActive(false);
            isvibrate = true;
            PlayerPrefs.SetInt("isvibrate", 1);
        }
        else
        {
            vibrateon.SetActive(false);
            vibrateoff.SetActive(true);
            isvibrate = false;
            PlayerPrefs.SetInt("isvibrate", 0);
        }
    }

    /// <summary>
    /// Same toggle pattern under the issounds key.
    /// </summary>
    public void SoundEffect()
    {
        if (soundsoff.activeSelf == true)
        {
            soundson.SetActive(true);
            soundsoff.SetActive(false);
            issounds = true;
            PlayerPrefs.SetInt("issounds", 1);
        }
        else
        {
            soundson.SetActive(false);
            soundsoff.SetActive(true);
            issounds = false;
            PlayerPrefs.SetInt("issounds", 0);
        }
    }
    void OnOff()
    {
        // A missing key reads as 0, so a first run shows each setting as off; any other stored
        // value leaves both indicators as they are.
        if (PlayerPrefs.GetInt("issmoke") == 0)
        {
            smokeoff.SetActive(true);
            smokeon.SetActive(false);
        } else if (PlayerPrefs.GetInt("issmoke") == 1)
        {
            smokeon.SetActive(true);
            smokeoff.SetActive(false);
        }

        if (PlayerPrefs.GetInt("isvibrate") == 0)
        {
            vibrateoff.SetActive(true);
            vibrateon.SetActive(false);
        } else if(PlayerPrefs.GetInt("isvibrate") == 1)
        {
            vibrateon.SetActive(true);
            vibrateoff.SetActive(false);
        }
        if (PlayerPrefs.GetInt("issounds") == 0)
        {
            soundsoff.SetActive(true);
            soundson.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("issounds") == 1)
        {
            soundson.SetActive(true);
            soundsoff.SetActive(false);
        }
    }
}
