/*
 * Switches the shared GameVariables to the daily setup, then loads the Level scene.
 */
using UnityEngine;

public class DailyBoard : MonoBehaviour {

	public void OnDailyClicked()
    {
        GameVariables gameVariables = FindObjectOfType<GameVariables>();
        gameVariables.ConfigureDaily();
        StateManager.Instance.LoadScene("Level");
    }
}
