/*
 * Sets up a level-select node from saved progress and starts that level when it is pressed. Start
 * reads the level number from the object's name, then picks the sprite, text colour, stars and
 * state depending on whether the level was played, is the next one after the highest, or neither.
 * OnPressed relies on that state: with lives left and an unlocked node, it spends a life, records
 * the time, configures the shared GameVariables and loads the "Level" scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;

public class LevelNodeController : MonoBehaviour
{
    private int levelNumber;
    [SerializeField] private Text numberUi;
    [SerializeField] private Image[] fullStars;
    [SerializeField] private Image[] emptyStars;
    [SerializeField] private Sprite[] nodeImages;
    [SerializeField] private Color[] textColors;


    private enum State
    {
        Unlocked, Current, Locked
    };

    private State state = State.Locked;

	// Use this for initialization
	void Start ()
    {      
        // The name must hold an integer after its first underscore, so "Node_7" gives 7; any other
        // name makes Split or Parse throw.
        levelNumber = int.Parse(name.Split('_')[1]);
        numberUi.text = levelNumber.ToString();

        Image img = GetComponent<Image>();

        foreach (Image star in fullStars)
            star.gameObject.SetActive(false);

        if (LevelData.Instance.HasPlayed(levelNumber))
        {
            LevelData.Level level = LevelData.Instance.GetLevel(levelNumber);

            // Stars is used as a count into fullStars, so it must not exceed that array's length.
            for (int i = 0; i < level.Stars; i++)
                fullStars[i].gameObject.SetActive(true);
            
            img.sprite = nodeImages[0];
            numberUi.color = textColors[0];
            state = State.Unlocked;
        }
        else
        {
            foreach (Image star in emptyStars)
                star.gameObject.SetActive(false);

            // Only the level right after the highest one becomes Current; with a highest of 4,
            // node 5 is Current and nodes 6 and up are Locked.
            if (LevelData.Instance.GetHighestLevel() + 1 == levelNumber)
            {
                img.sprite = nodeImages[1];
                numberUi.color = textColors[1];
                GetComponent<Animation>().Play("scale");
                state = State.Current;
            }
            else
            {
                img.sprite = nodeImages[2];
                numberUi.color = textColors[2];
                state = State.Locked;
            }
        }
	}

    // Update is called once per frame
    void Update()
    {

    }

    public void OnPressed()
    {
        // With no lives, the lives popup is shown whatever the node's state.
        if (Settings.Lives == 0)
        {
            Analytics.CustomEvent("NoLives");
            FindObjectOfType<LivesPopupController>().GetComponent<Animation>().Play("message_in");
        }
        else
        {
            if (state != State.Locked)
            {
                int rows = 5;
                int columns = 5;

                bool[,] collected = new bool[rows, columns];

                for (int row = 0; row < rows; row++)
                    for (int col = 0; col < columns; col++)
                        collected[row, col] = UnityEngine.Random.value < 0.05;

                //Loading Operations
                Settings.Lives--;
                Settings.LastLiveUsed = DateTime.Now;
                GameVariables gameVariables = FindObjectOfType<GameVariables>();
                // The value that Configure stores is read back from LevelNumber for the analytics
                // event before the scene changes.
                gameVariables.Configure(levelNumber);
                Analytics.CustomEvent("StarLevel", new Dictionary<string, object>
                {
                    { "Level", gameVariables.LevelNumber }
                });
                StateManager.Instance.LoadScene("Level");
            }
        }

    }
}
