/*
 * Holds one StateManager, made on first use of Instance; its LoadScene passes the scene name
 * straight to SceneManager.LoadScene.
 */
using UnityEngine.SceneManagement;

public class StateManager
{
    private static StateManager instance;

    public static StateManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new StateManager();
            }
            return instance;
        }
    }

    public void LoadScene(string name)
    {
        SceneManager.LoadScene(name);
    }
}
