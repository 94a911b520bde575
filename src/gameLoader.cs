/*
 * Starts loading "scene1" asynchronously as soon as this component's Start runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class gameLoader : MonoBehaviour
{

    private void Start()
    {
        LoadGame();
    }

    public void LoadGame()
    {
        SceneManager.LoadSceneAsync("scene1");
    }
}
