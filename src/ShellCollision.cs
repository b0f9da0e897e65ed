using UnityEngine;

public class ShellCollision : MonoBehaviour {

    public bool isground;
    private AudioSource bulletdrop;
    bool fire;
	// Use this for initialization
	void Awake () {
        bulletdrop = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        // While isground is true, Update starts the drop sound when it isn't already playing.
        if (isground)
        {
            if (PlayerPrefs.GetInt("issounds") == 1)
            {
                if (!bulletdrop.isPlaying)
                {
                    bulletdrop.Play();
                }
            }
            else
            {
                bulletdrop.Stop();
            }
        }
    }

    public void OnCollisionEnter(Collision hit)
    {
        isground = true;

        // Clears the grounded flag 0.1 s after each hit, so every bounce can start the sound again.
        Invoke("MakeIsGroundedFalse", 0.1f);
    }

    void MakeIsGroundedFalse()
    {
        isground = false;
    }

    public void Grounded()
    {
        isground = true;

        if (PlayerPrefs.GetInt("issounds") == 1)
        {
            bulletdrop.Play();
        }
    }

    public void UnGrounded()
    {
        isground = false;
        // Stops the sound only when sounds are on; otherwise it keeps playing.
        if (PlayerPrefs.GetInt("issounds") == 1)
        {
            bulletdrop.Stop();
        }
    }
}
