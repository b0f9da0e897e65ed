/*
 * Loads the scene at build index 1 when this object's collider is clicked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayGame : MonoBehaviour {

    public void OnMouseDown()
    {
        SceneManager.LoadScene(1);
    }
}
