/*
 * Runs the minigun's firing cycle. Fire sets the fire flag, the Shoot trigger and the muzzle
 * particles when ammo remains. While the flag is set, Update plays the fire sound, spends a round
 * at most every 0.1 s and refreshes the ammo text. Stopfire clears the flag. When ammocount
 * reaches zero, Update stops firing and calls Reloading, which refills it to 150. A coroutine
 * started in Awake spawns a Shell copy every 0.1 s while firing. Vibration and smoke follow the
 * isvibrate and issmoke keys.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Controller : MonoBehaviour {

    bool Active;

    private AndroidJavaObject camera1;

    DeviceFlash flash;
    ButtonHandler buttonhandler;

    public ParticleSystem ps;
    Rigidbody rb;
    public ParticleSystem smokeps;


    public GameObject Shell;
    public Transform spawnpoint;
    public bool fire;
    Animator fireAnim;
    Animator reloadAnim;
    Animator vibrate;
    public int ammocount = 150;


    float count = 0;
    public bool isreload;
    public Button reloadbutton;
    public GameObject ammocountbtn;
    public bool reloading;

    public Text ammotext;

    bool emptymagazine;

    GameObject shell;

    public AudioSource[] sounds;
    public AudioSource audio;
    public AudioSource reloadaudio;


    void Awake()
    {
        rb = GetComponent<Rigidbody>();
        sounds = GetComponents<AudioSource>();
        // fireAnim, reloadAnim and vibrate all hold the same Animator, so the Shoot, DoReload and
        // Vibrate triggers go to one controller.
        fireAnim = GetComponent<Animator>();
        reloadAnim = GetComponent<Animator>();
        vibrate = GetComponent<Animator>();
        shell = gameObject;

        StartCoroutine(SpawnShell());

        buttonhandler = GetComponentInParent<ButtonHandler>();
        flash = GetComponentInParent<DeviceFlash>();
    
    }

    // Update is called once per frame
    void Update () {

        if (fire)
        {
            // Starts the fire sound only when it isn't playing, so the clip isn't restarted each frame.
            if (!audio.isPlaying)
            {
                audio.Play();
            }
            if (PlayerPrefs.GetInt("isvibrate") == 1)
            {
                Handheld.Vibrate();
            }
            // count holds the next time a round may be spent; starting at time 2.0, rounds go at
            // 2.0, 2.1, 2.2 and so on, so 150 rounds last about 15 s.
            if (Time.time > count)
            {
                ammocount--;
                count = Time.time + 0.1f;
            }
            if (ammotext != null)
            {
                ammotext.text = "X " + ammocount.ToString();
            }

            if (ammocount <= 0)
            {
                fire = false;
                ps.Stop();
                Reloading();
                reloading = true;
                reloading = false;
            }
        }


        if (Input.GetKeyDown(KeyCode.R) && !reloading)
        {
            Reloading();
        }

    }


    public void Reloading()
    {
        reloadAnim.SetTrigger("DoReload");
        audio.Stop();
        reloadaudio.Play();
        reloading = true;

        ammocount = 150;
        ammotext.text = "X" + ammocount.ToString();

        reloading = false;
    }

    void DoVibrate()
    {
        vibrate.SetTrigger("Vibrate");
    }
    public void Next()
    {
        // Turns the gun 45 degrees about its local up axis; Previous undoes one step.
        transform.Rotate(new Vector3(0, 45, 0));
    }
    public void Previous()
    {
        transform.Rotate(new Vector3(0, -45, 0));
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

    public void Fire()
    {
        if (ammocount > 0)
        {
            fireAnim.SetTrigger("Shoot");
            fire = true;
            smokeps.Stop();
            ps.Play();
            if (PlayerPrefs.GetInt("isvibrate") == 1)
            {
                Handheld.Vibrate();
            }    
        }
    }
    public void Stopfire()
    {
        fireAnim.StopPlayback();
        fire = false;
        ps.Stop();
        // Smoke runs right after and stops the particles again unless the issmoke key is 1, so the
        // setting decides.
        smokeps.Play();
        audio.Stop();
        Smoke();
    }
 
    void Smoke()
    {
        if (PlayerPrefs.GetInt("issmoke") == 1)
        {
            smokeps.Play();
        }
        else
        {
            smokeps.Stop();
        }
    }
    public void Stop()
    {

    }
}
