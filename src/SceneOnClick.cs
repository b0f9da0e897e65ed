/*
 * Loads the scene whose build index is passed to LoadByIndex.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneOnClick : MonoBehaviour {


	public void LoadByIndex(int sceneIndex) {

        SceneManager.LoadScene(sceneIndex);
	}
	
	void Start ()
    {
		
	}

    void Update()
    {
		
	}
}
