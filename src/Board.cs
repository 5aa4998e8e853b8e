/*
 * Runs one word-finding level. Start reads the board size, spacers, moves and star targets from
 * GameVariables, asks BoardGenerator for the starting letters and drops a tile into each open
 * cell. While the mouse is held, Update grows a path of neighbouring letter tiles or steps back
 * along it. On release, SubmitWord judges the word, empties accepted cells, scores them and spends
 * a move, and fillGaps then lets tiles fall and spawns new ones. Running out of moves either
 * offers more or ends the level, after which lastHurrah turns leftover moves into points.
 * BoardGenerator owns the word list and the letter weights used for the first board and for
 * refills.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Analytics;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class Board : MonoBehaviour
{
    /// <summary>
    /// Refills spawn a blocker only while blockers is below this; blockers is reset in Start and
    /// only raised in spawnBlocker.
    /// </summary>
    [SerializeField]
    public int MaxBlockers = 2;
    [SerializeField]
    private Text wordUi;
    [SerializeField]
    private RectTransform wordPanel;
    [SerializeField]
    private Text movesUiText;
    [SerializeField]
    private Text scoreUiText;
    [SerializeField]
    private Slider progressBar;
    [SerializeField]
    private ComboController comboUi;
    [SerializeField]
    private Image[] stars;
    [SerializeField]
    private ScoreManager scoreManager;
    private GameVariables gameVariables;
    [SerializeField]
    private MessageController messageUi;
    [SerializeField]
    private Transform tilePrefab;
    [SerializeField]
    private Transform blockerPrefab;
    [SerializeField]
    private Transform spacerPrefab;
    [SerializeField]
    private Transform basePrefab;
    [SerializeField]
    private AudioClip select;
    [SerializeField]
    private AudioClip unselect;
    [SerializeField]
    private AudioClip correct;
    [SerializeField]
    private AudioClip lose;
    [SerializeField]
    private MoreMovesController moreMovesController;

    /// <summary>
    /// comboCount is the score multiplier. comboNextStep counts accepted words of comboSize or more
    /// letters, and the multiplier rises each time it reaches a multiple of comboStepSize.
    /// </summary>
    private int comboCount = 1;
    private int comboNextStep = 2;
    private int comboStepSize = 3;
    private int comboSize = 5;

    private const float ScoreTime = 0.3f;

    private int blockers;

    public int BoardWidth = 5;
    public int BoardHeight = 6;
    public LetterTile CurrentTile;
    /// <summary>
    /// Letters of the path in selection order, one character per tile in currentSelection; the two
    /// are extended and shortened together.
    /// </summary>
    private string current = string.Empty;
    private int movesLeft;
    public string language = "en";
    /// <summary>
    /// Indexed [x, y] with y rising upward; a null cell is a gap left by an accepted word, which
    /// fillGaps fills.
    /// </summary>
    private Tile[,] tiles;
    private List<Move> word = new List<Move>();
    private List<string> wordsPlayed;
    private List<LetterTile> currentSelection;

    private Transform basePlate;
    private bool gameFinished;

    public bool InputEnabled()
    {
        return true;
    }

    private AudioSource player;
    private BoardGenerator boardGenerator;

    // Use this for initialization
    void Start()
    {
        Paused = false;
        player = GetComponent<AudioSource>();

        scoreUiText.text = "0";

        // Board size, spacers, moves, blocker chance and star scores all come from this object, so
        // it must exist in the scene before the board starts.
        gameVariables = FindObjectOfType<GameVariables>();
        gameFinished = false;
        language = Settings.Language;

        currentSelection = new List<LetterTile>();

        current = string.Empty;
        wordUi.text = string.Empty;

        wordsPlayed = new List<string>();

        BoardWidth = gameVariables.BoardWidth;
        BoardHeight = gameVariables.BoardHeight;

        tiles = new Tile[BoardWidth, BoardHeight];

        boardGenerator = new BoardGenerator(language, BoardWidth, BoardHeight);

        List<char> board;
        boardGenerator.Generate(out board);

        blockers = 0;

        basePlate = Instantiate(basePrefab);
        basePlate.parent = transform;

        for (int x = 0; x < BoardWidth; ++x)
        {
            for (int y = 0; y < BoardHeight; ++y)
            {
                // Spacers is indexed [row, column], the reverse of tiles.
                if (gameVariables.Spacers[y, x])
                {
                    tiles[x, y] = spawnSpacer(x, y);
                } else
                {
                    // The board list is row after row, x + y*BoardWidth, as the generator lays it.
                    tiles[x, y] = spawnNewTile(x, y, board[x + y*BoardWidth], 6);
                }
            }
        }

        movesLeft = gameVariables.Moves;

        updateStars();
        movesUiText.text = movesLeft.ToString();

        // The opening goal message shows the first star's score.
        messageUi.Show(MessageController.Type.Goal, gameVariables.StarScores[0].ToString(), null);
    }

    private void updateStars()
    {
        for (int i = 0; i < stars.Length; ++i)
        {
            Vector2 pos = stars[i].rectTransform.anchoredPosition;
            // Each star sits along the progress bar at its share of the third star's score. E.g.
            // star scores 1000, 2000 and 4000 place the stars at 0.25, 0.5 and 1 of the bar's
            // width. StarScores needs at least three entries.
            var fraction = (float)gameVariables.StarScores[i] / gameVariables.StarScores[2];
            pos.x = fraction * progressBar.GetComponent<RectTransform>().sizeDelta.x;
            stars[i].rectTransform.anchoredPosition = pos;
        }
    }

    private Tile spawnTile(int x, int y, Transform prefab)
    {
        // Centres the grid on the board: with width 5, x = 0 lands at -2.5 and x = 4 at 1.5.
        Transform tileTransform = Instantiate(prefab, new Vector3(x - BoardWidth * 0.5f, y - BoardHeight * 0.5f, 0f), Quaternion.identity);
        tileTransform.parent = transform;

        return tileTransform.GetComponent<Tile>();
    }

    /// <summary>
    /// The tile takes its spawn cell first so MoveTo starts from there, then it takes the target
    /// cell. MoveTo is called only when the tile starts above its target.
    /// </summary>
    private void animateNewTile(Tile tile, int fromX, int fromY, int toX, int toY)
    {
        tile.X = fromX;
        tile.Y = fromY;

        var distance = fromY - toY;

        if (distance > 0)
        {
            tile.MoveTo(toX, toY);
        }

        tile.X = toX;
        tile.Y = toY;
    }

    private Tile spawnSpacer(int x, int y)
    {
        return spawnTile(x, y, spacerPrefab);
    }

    private Tile spawnBlocker(int x, int y, int animateDistance)
    {
        var animateFrom = y + animateDistance;
        var item = spawnTile(x, animateFrom, blockerPrefab);

        animateNewTile(item, x, animateFrom, x, y);

        blockers++;

        return item;
    }

    private LetterTile spawnNewTile(int x, int y, char letter, int animateDistance)
    {
        var animateFrom = y + animateDistance;
        // The tile prefab's Tile component must be a LetterTile, or the as-cast yields null and
        // setting Letter fails.
        var item = spawnTile(x, animateFrom, tilePrefab) as LetterTile;

        item.Letter = letter;

        animateNewTile(item, x, animateFrom, x, y);

        return item;
    }

    /// <summary>
    /// Ignored once the level is over; otherwise appends the tile and its letter together and shows
    /// the word in upper case.
    /// </summary>
    public void AddLetter(LetterTile tile)
    {
        if (gameFinished)
        {
            return;
        }

        currentSelection.Add(tile);
        current += tile.Letter;
        wordUi.text = current.ToUpper();
    }

    /// <summary>
    /// While true, Update skips both input and refilling; it is set during the more-moves offer.
    /// </summary>
    public bool Paused
    {
        get
        {
            return paused;
        }
        set
        {
            paused = value;
        }
    }

    private string oldWord = string.Empty;
    private string currentWord = string.Empty;

    void Update()
    {
        if(Paused || gameFinished)
        {
            return;
        }

        // While the button is held, each frame tests every collider under the pointer; only live
        // letter tiles are considered.
        if (Input.GetMouseButton(0))
        {
            var mousePos = Input.mousePosition;
            mousePos.z = transform.position.z;

            // The pointer gets the board's z before conversion so the world point lies in the
            // board's plane.
            var p = (Vector2)Camera.main.ScreenToWorldPoint(mousePos);
            var intersects = Physics2D.OverlapPointAll(p);

            foreach (var col in intersects)
            {
                var overTile = col.GetComponent<LetterTile>();

                if(overTile == null || overTile.Dead)
                {
                    continue;
                }

                //Removing last tile to enable making messups in the string
                if (currentSelection.Count > 1 && overTile == currentSelection[currentSelection.Count - 2])
                {
                    // Moving back onto the second-to-last tile undoes the last step: that tile
                    // loses its highlight and fire and its letter is cut from current. E.g. path
                    // C-A-T with the pointer back on A leaves C-A.
                    CurrentTile.MouseOut();
                    CurrentTile.StopFire();
                    currentSelection.Remove(CurrentTile);
                    current = current.Remove(current.Length - 1);
                    player.PlayOneShot(unselect);

                    // Fire is shown only while the selection is long enough for a combo.
                    if (currentSelection.Count < comboSize)
                    {
                        currentSelection.ForEach(item => item.StopFire());
                    }

                    // The tile moved back onto becomes the end of the path again, so the neighbour
                    // test below measures from it.
                    CurrentTile = currentSelection[currentSelection.Count - 1];
                }

                // Only a tile not marked Hovering is added. The first tile of a path has no
                // CurrentTile, so it skips the neighbour check.
                if (overTile != null && !overTile.Hovering)
                {
                    if (CurrentTile != null && !CurrentTile.IsNeighbour(overTile))
                    {
                        continue;
                    }

                    player.PlayOneShot(select);

                    CurrentTile = overTile;
                    AddLetter(overTile);

                    // With comboSize 5, a path of 4 shows no fire, the fifth tile lights the whole
                    // path, and each later tile lights only itself.
                    if(currentSelection.Count == comboSize)
                    {
                        currentSelection.ForEach(item => item.AddFire());
                    } else if (currentSelection.Count > comboSize)
                    {
                        overTile.AddFire();
                    }

                    overTile.MouseIn();

                    // At most one tile is added per frame.
                    break;
                }
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // On release, every path tile loses its highlight and fire before the word is judged,
            // and the next path starts from no tile.
            currentSelection.ForEach(item => item.MouseOut());
            currentSelection.ForEach(item => item.StopFire());
            SubmitWord();
            CurrentTile = null;
        }

        // Runs on every unpaused frame, so cells emptied by SubmitWord are refilled in the same
        // frame.
        fillGaps();
    }

    /// <summary>
    /// Lets tiles fall column by column. Scanning each column upward, an empty cell takes the
    /// nearest tile above it that is not Immovable, and Immovable tiles are passed over. When
    /// nothing above can fall, the cell gets a new blocker or letter that drops in from above the
    /// board.
    /// </summary>
    private void fillGaps()
    {
        for (int x = 0; x < BoardWidth; ++x)
        {
            // Counts spawns in this column during this call, so each spawn starts higher than the
            // last. E.g. height 6 with gaps at y 4 and 5: the first spawn starts 0 + 6 - 4 = 2
            // rows up, at y 6, and the second starts 1 + 6 - 5 = 2 rows up, at y 7.
            int extraDistance = 0;

            for (int y = 0; y < BoardHeight; ++y)
            {
                var currentTile = tiles[x, y];

                if (currentTile == null)
                {
                    // k runs one past the top row; reaching BoardHeight means no tile above can
                    // fall into this gap.
                    for (int k = y; k <= BoardHeight; ++k)
                    {
                        if (k == BoardHeight)
                        {
                            // A blocker appears with the level's BlockerProbability, and only
                            // while fewer than MaxBlockers have been spawned.
                            if (UnityEngine.Random.value < gameVariables.BlockerProbability && blockers < MaxBlockers)
                            {
                                tiles[x, y] = spawnBlocker(x, y, extraDistance + BoardHeight - y);
                            } else
                            {
                                // The letter is weighted by the vowels on the grid as it stands,
                                // with this cell still empty.
                                tiles[x, y] = spawnNewTile(x, y, boardGenerator.GetWeightedRandomLetter(tiles), extraDistance + BoardHeight - y);
                            }
                            extraDistance++;
                        }
                        else if (tiles[x, k] != null && !tiles[x, k].Immovable)
                        {
                            tiles[x, y] = tiles[x, k];
                            tiles[x, k] = null;
                            tiles[x, y].MoveTo(x, y);
                            tiles[x, y].X = x;
                            tiles[x, y].Y = y;
                            // Setting y to 0, then the loop's ++y, resumes the scan at row 1. Rows
                            // below y were already full, and row 0 is filled if it was the gap.
                            y = 0;
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Starting from comboNextStep 2, the first long word makes it 3, a multiple of 3, so the
    /// multiplier becomes x2 and the combo UI appears at step 0. The next two long words give steps
    /// 1 and 2, and the one after brings x3.
    /// </summary>
    private void addCombo()
    {
        comboNextStep += 1;
        if (comboNextStep % comboStepSize == 0)
        {
            comboCount++;
        }

        if(comboCount > 1 && !comboUi.IsActive)
        {
            comboUi.Activate();
        }

        comboUi.SetCombo(comboCount, comboNextStep % comboStepSize);
    }

    /// <summary>
    /// Called for accepted words shorter than comboSize; rejected words leave the combo as it is.
    /// </summary>
    private void breakCombo()
    {
        comboCount = 1;
        comboNextStep = 2;

        if(comboUi.IsActive)
        {
            comboUi.Deactivate();
        }
    }

    /// <summary>
    /// A word under 3 letters or missing from the list is dropped, and no move is spent. An
    /// accepted word empties its cells, updates the combo, is scored and spends one move.
    /// </summary>
    public void SubmitWord()
    {
        if(gameFinished)
        {
            return;
        }

        if (current.Length < 3 || !boardGenerator.IsWord(current))
        {
            foreach (var item in currentSelection)
            {
                item.WordRejected();
            }

            currentSelection.Clear();

            current = string.Empty;
            wordUi.text = string.Empty;

            Helpers.Log("REJECTED");
        } else {
            player.PlayOneShot(correct);

            foreach (var item in currentSelection)
            {
                item.WordAccepted();
                // Emptying the cell is what lets fillGaps drop tiles into it; the tile's X and Y
                // must match its grid cell.
                tiles[item.X, item.Y] = null;
            }

            if(currentSelection.Count >= comboSize)
            {
                addCombo();
            } else
            {
                breakCombo();
            }

            // The tile list can be cleared here, but current must stay set until calcScore has
            // read it. addCombo has already run, so a word that raises the multiplier is scored at
            // the new value.
            currentSelection.Clear();

            //Score
            var wordScore = calcScore();
            addScore(wordScore);

            if (wordsPlayed.Count > 0)
            {
                oldWord = wordsPlayed[wordsPlayed.Count - 1].ToUpper();
            }
            currentWord = current.ToUpper();

            Helpers.Log("Entered word: " + currentWord);

            wordUi.text = currentWord;

            wordsPlayed.Add(current);

            current = string.Empty;

            scoreTimer = ScoreTime;

            // Reaching the goal ends the level on that move even with moves left; lastHurrah then
            // turns the remaining moves into points.
            if (movesLeft > 0)
            {
                useMoves(1);

                // Running out of moves without reaching the goal pauses play and offers extra
                // moves; reaching the goal finishes the level.
                if(movesLeft == 0 && !scoreManager.HasWon())
                {
                    // Records the level number and score of a level whose moves ran out short of
                    // the goal.
                    string eventName = "FailedLevel";

                    Dictionary<string, object> data = new Dictionary<string, object>();
                    data.Add("Level", gameVariables.LevelNumber);
                    data.Add("Score", scoreManager.Score);

                    Analytics.CustomEvent(eventName, data);

                    Paused = true;
                    moreMovesController.Enter();
                    // The dialog's answer resumes play or ends the level through onAddMoves.
                    moreMovesController.OnComplete = onAddMoves;
                } else if (scoreManager.HasWon())
                {
                    finishGame();
                }
            }
        }
    }

    /// <summary>
    /// Acceptance grants 5 moves; useMoves(0) only refreshes and throbs the label. A refusal
    /// finishes the level, as a loss unless the score already meets the goal.
    /// </summary>
    private void onAddMoves(bool success)
    {
        Paused = false;

        if (success)
        {
            movesLeft += 5;
            useMoves(0);
        } else
        {
            finishGame();
        }
    }

    /// <summary>
    /// Every ad outcome, Failed included, leads back to the Map scene.
    /// </summary>
    private void onAdComplete(ShowResult result)
    {
        StateManager.Instance.LoadScene("Map");
    }

    private void useMoves(int amount)
    {
        // Clamped so moves never go below zero: with 0 left, spending 1 subtracts 0.
        movesLeft -= Mathf.Min(movesLeft, amount);
        movesUiText.text = movesLeft.ToString();
        movesUiText.GetComponent<Animation>().Play("throb");
    }

    private void addScore(int amount)
    {
        scoreManager.AddScore(amount);
        var score = scoreManager.Score;
        // Progress is measured against the third star's score, matching the star positions set in
        // updateStars.
        progressBar.value = (float)score / gameVariables.StarScores[2];

        scoreUiText.GetComponent<Animation>().Play("throb");
        scoreUiText.text = score.ToString();
    }

    /// <summary>
    /// Setting gameFinished stops input, submissions and refilling. The message shows the score
    /// against the first star target and is given runLastHurrah as its callback.
    /// </summary>
    private void finishGame()
    {
        bool win = scoreManager.HasWon();

        gameFinished = true;

        string scoreText = scoreManager.Score + "/" + gameVariables.StarScores[0];

        messageUi.Show(win ? MessageController.Type.Win : MessageController.Type.Lose, scoreText, runLastHurrah);
    }

    private void runLastHurrah()
    {
        // The coroutine is started by its name string, so this string must match the method name.
        StartCoroutine("lastHurrah");
    }

    /// <summary>
    /// Each leftover move pays 500 points and removes a random live letter tile, 0.15 s apart. Then
    /// the result is saved, an analytics event is sent, and a video ad or the map follows.
    /// </summary>
    IEnumerator lastHurrah()
    {
        while (movesLeft > 0)
        {
            addScore(500);
            useMoves(1);

            LetterTile tile = null;

            // Up to 1000 random cells are tried; empty cells and non-letter tiles give null and
            // are retried. If none is found, the move still pays its points.
            int safety = 0;
            while ((tile == null || tile.Dead) && safety < 1000)
            {

              tile = tiles[
                    UnityEngine.Random.Range(0, BoardWidth),
                    UnityEngine.Random.Range(0, BoardHeight)
               ] as LetterTile;
                safety++;
            }

            if(tile != null)
            {
                player.PlayOneShot(select);
                tile.RemoveTile();
            }

            movesUiText.GetComponent<Animation>().Play("throb");
            yield return new WaitForSeconds(0.15f);
        }

        // Daily boards do not record level progress.
        if (!gameVariables.Daily)
        {
            LevelData.Instance.SetLevel(gameVariables.LevelNumber, scoreManager.Score, scoreManager.Stars);
        }

        string eventName = "FinishLevel";

        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("Level", gameVariables.LevelNumber);
        data.Add("Score", scoreManager.Score);
        data.Add("Stars", scoreManager.Stars);

        Analytics.CustomEvent(eventName, data);

        var zone = "video";

        ShowOptions options = new ShowOptions();
        options.resultCallback = onAdComplete;

        // Without an ad ready, the map is loaded at once.
        if (Advertisement.IsReady(zone))
        {
            // onAdComplete runs when the ad ends and loads the map.
            Advertisement.Show(zone, options);
        } else
        {
            onAdComplete(ShowResult.Failed);
        }
    }

    /// <summary>
    /// Every letter is worth a flat 100, whatever the word.
    /// </summary>
    private int getLetterScore(string word)
    {
        return 100;
    }

    private int calcScore()
    {
        // E.g. a 5-letter word at combo x2 scores 100 * 5 * 2 = 1000.
        int score = getLetterScore(current) * current.Length * comboCount;

        Helpers.Log("Score: " + score);

        return score;
    }

    private float scoreTimer = 0f;
    private bool paused;
}

/// <summary>
/// Holds one language's word list and letter weights. The constructor loads both from Resources.
/// Generate builds the starting letters from whole dictionary words, and GetWeightedRandomLetter
/// picks refill letters. The ChooseRandom methods instead draw from weightedList and remove what
/// they take.
/// </summary>
public class BoardGenerator
{
    private int lettersInBoard;

    /// <summary>
    /// Lowercased words in file order; IsWord's binary search gives correct answers only if that
    /// order is ordinal.
    /// </summary>
    public List<string> dictionary;

    /// <summary>
    /// Letter-to-weight maps from the frequency file; the vowel map repeats the weights of vowel
    /// letters only, and the totals are the sums of each map.
    /// </summary>
    Dictionary<char, int> characterWeightPairs;
    Dictionary<char, int> vowelWeightPairs;

    int totalWeight;
    int totalVowelWeight;

    /// <summary>
    /// weightedList holds each letter once per unit of weight, e.g. weight 3 for 'a' gives three
    /// 'a' entries. vowelsList holds the vowels found in the frequency file.
    /// </summary>
    List<char> weightedList;
    List<char> vowelsList;

    /// <summary>
    /// The fixed vowel set, including ä, ü and ö, used to split the weights and count vowels on the
    /// board.
    /// </summary>
    List<char> vowels;

    private int width;
    private int height;

    public BoardGenerator(string language, int width, int height)
    {
        this.width = width;
        this.height = height;

        lettersInBoard = width * height;

        Helpers.Log("Generating board with langauge: " + language);

        vowels = new List<char>();
        weightedList = new List<char>();
        vowelsList = new List<char>();

        characterWeightPairs = new Dictionary<char, int>();
        vowelWeightPairs = new Dictionary<char, int>();

        // Both Resources text files, language + "_freq" and language + "_words", must exist; a
        // missing one leaves the as-cast null.
        setupWeights(language);

        dictionary = new List<string>();
        var dictFile = Resources.Load(language + "_words", typeof(TextAsset)) as TextAsset;
        string dictListString = dictFile.text;
        dictListString = dictListString.ToLower();
        // Splitting on both CR and LF and dropping empty entries handles either line ending.
        dictionary.AddRange(dictListString.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
    }

    public bool IsWord(string word)
    {
        // Matches the exact word case-sensitively; a non-negative index means it was found.
        var index = dictionary.BinarySearch(word, StringComparer.Ordinal);

        return index >= 0;
    }

    /// <summary>
    /// Sort comparison that puts longer words first.
    /// </summary>
    private int sortByInverseLength(string word1, string word2)
    {
        return word2.Length - word1.Length;
    }

    private int sortByAlphabetical(string word1, string word2)
    {
        return word1.CompareTo(word2);
    }

    public void Generate(out List<char> board)
    {
        FromBackHalfDictionary(out board);
    }

    public char GetWeightedRandomLetter(Tile[,] currentBoard)
    {
        int vowelCount = 0;

        // Look at the current board and count all the vowels
        foreach (Tile tile in currentBoard)
        {
            // Empty cells, spacers and blockers are not letter tiles and are skipped.
            if (!(tile is LetterTile))
            {
                continue;
            }

            char letter = (tile as LetterTile).Letter;

            if (vowels.Contains(letter))
            {
                vowelCount++;
            }
        }

        // Fewer than 6 vowels on the board forces a vowel; otherwise any letter is drawn by its
        // weight.
        int denominator = (vowelCount < 6) ? totalVowelWeight : totalWeight;
        Dictionary<char, int> weightedListPairs = (vowelCount < 6) ? vowelWeightPairs : characterWeightPairs;

        // The int form of Random.Range excludes its maximum, so idx runs from 0 to denominator -
        // 1.
        int idx = UnityEngine.Random.Range(0, denominator);

        Helpers.Log("Weighted Index: " + idx + "/" + denominator);

        int currSum = 0;
        // Cumulative pick: with weights a 3 and b 1, idx 0 to 2 gives 'a' and idx 3 gives 'b'.
        foreach (var pair in weightedListPairs)
        {
            currSum += pair.Value;

            if (idx < currSum)
            {
                Helpers.Log("Found: " + pair.Key);

                return pair.Key;
            }
        }

        // Reached only if idx is not below the summed weights.
        Helpers.Log("Found nothing, returning e");
        return 'e';
    }

    public char GetRandomLetter()
    {
        // A letter drawn from a random word follows how often letters appear across the word list.
        var word = dictionary[UnityEngine.Random.Range(0, dictionary.Count)];
        var index = UnityEngine.Random.Range(0, word.Length);
        return word[index];
    }

    private void pickAndAddRandomWord(ref List<char> board, List<string> toUse, int maxIndex)
    {
        // maxIndex -1 means the whole list; otherwise only the first maxIndex words can be picked.
        var word = toUse[UnityEngine.Random.Range(0, maxIndex == -1 ? toUse.Count : maxIndex)];
        var freeSpace = lettersInBoard - board.Count;

        if (word.Length > freeSpace)
        {
            // The last word is cut to fit: with 27 of 30 cells used, "planet" adds only "pla".
            word = word.Substring(0, freeSpace);
        }

        Helpers.Log("Adding word: " + word);

        foreach (var letter in word.ToCharArray())
        {
            board.Add(letter);
        }
    }

    //Layers everything randomly no matter what
    void FromBackHalfDictionary(out List<char> board)
    {
        // Sorting a copy longest first makes the first pick one of the 10000 longest words; this
        // needs at least 10000 words in the list.
        var bigWords = new List<string>(dictionary);

        bigWords.Sort(sortByInverseLength);

        board = new List<char>();
        pickAndAddRandomWord(ref board, bigWords, 10000);
        while(board.Count < lettersInBoard)
        {
            pickAndAddRandomWord(ref board, bigWords, -1);
        }

        // Shuffling breaks up the words, then handleQ pairs each q with a u.
        randomSort(board);
        handleQ(ref board); // Deal with q's
    }

    void AtoZ(out List<char> board)
    {
        board = new List<char>();
        // Consecutive characters from 'a'; beyond 26 cells they run past 'z' into '{', '|' and
        // onward.
        for (char letter = 'a'; letter < 'a' + lettersInBoard; ++letter)
        {
            board.Add(letter);
        }
    }

    void handleQ (ref List<char> board)
    {
        // The board is laid out row after row: index = x + y * width.
        for (int y = 0; y < height; ++y)
        {
            for (int x = 0; x < width; ++x)
            {
                // Each q with no u among its eight neighbours gets a u written into a neighbouring
                // cell.
                if (board[x + y * width] == 'q' && !hasNeighbourChar(board, x + y * width, 'u'))
                {
                    int neighbourX = x;
                    // Edge cells step inward; interior cells step -1, 0 or 1 on each axis.
                    if (x == 0)
                    {
                        neighbourX++;
                    }
                    else if (x == width - 1)
                    {
                        neighbourX--;
                    }
                    else
                    {
                        neighbourX += UnityEngine.Random.Range(-1, 2);
                    }

                    int neighbourY = y;
                    if (y == 0)
                    {
                        neighbourY++;
                    }
                    else if (y == height - 1)
                    {
                        neighbourY--;
                    }
                    else
                    {
                        neighbourY += UnityEngine.Random.Range(-1, 2);
                    }
                    // An interior offset of 0 on both axes writes the u over the q itself.
                    board[neighbourX + neighbourY * width] = 'u';
                }
            }
        }
    }

    void SimpleRandomLetters(out List<char> board)
    {
        board = new List<char>();

        // Eight vowels come first, then consonants fill the rest, so the board needs at least 8
        // cells.
        for (int i = 0; i < 8; ++i) //Adding vowels seperately to make sure we get a decent amount of them
        {
            board.Add(ChooseRandomVowel());
        }

        for (int i = 8; i < lettersInBoard; ++i)
        {
            board.Add(ChooseRandomConsonant());
        }

        randomSort(board);

        handleQ(ref board); //Deal with q's
    }

    private bool hasNeighbourChar(List<char> board, int index, char neighbour)
    {
        //Left side
        if (index % width > 0)
        {
            if (board[index - 1] == neighbour)
            {
                return true;
            }

            // Diagonals need a row above (index >= width) or below (index < width * (height - 1)).
            // E.g. with width 5, index 7 is x 2, y 1, and index 1 is above it.
            if (index >= width && board[index - width - 1] == neighbour)
            {
                return true;
            }

            if (index < width * (height - 1) && board[index + width - 1] == neighbour)
            {
                return true;
            }
        }
        if (index % width < width - 1) //Right side
        {
            if (board[index + 1] == neighbour)
            {
                return true;
            }

            if (index >= width && board[index - width + 1] == neighbour)
            {
                return true;
            }

            if (index < width * (height - 1) && board[index + width + 1] == neighbour)
            {
                return true;
            }
        }

        //Top
        if (index >= width && board[index - width] == neighbour)
        {
            return true;
        }

        //Bottom
        if (index < width * (height - 1) && board[index + width] == neighbour)
        {
            return true;
        }

        return false;
    }

    private void setupWeights(string language)
    {
        vowels.Add('a');
        vowels.Add('e');
        vowels.Add('i');
        vowels.Add('o');
        vowels.Add('u');
        vowels.Add('ä');
        vowels.Add('ü');
        vowels.Add('ö');

        // A line such as "e 12" gives 'e' weight 12: the first character of the first token and
        // the integer after the space.
        var file = Resources.Load(language + "_freq", typeof(TextAsset)) as TextAsset;

        string[] lines = file.text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

        foreach (var line in lines)
        {
            if (line == null)
            {
                continue;
            }

            string[] pair = line.Split(' ');
            char key = pair[0][0];

            characterWeightPairs[key] = int.Parse(pair[1]);
            totalWeight += characterWeightPairs[key];

            // Vowel weights are also kept separately, so GetWeightedRandomLetter can draw only
            // vowels.
            if (vowels.Contains(key))
            {
                vowelWeightPairs[key] = int.Parse(pair[1]);
                totalVowelWeight += vowelWeightPairs[key];

                vowelsList.Add(key);
            }
        }

        // Expands the weights into one entry per unit, which the ChooseRandom methods draw from
        // and deplete.
        foreach (var pair in characterWeightPairs)
        {
            for (int i = 0; i < pair.Value; ++i)
            {
                weightedList.Add(pair.Key);
            }
        }
    }

    private void randomSort(List<char> board)
    {
        // Shuffles the board so that every order is equally likely.
        for (int i = board.Count - 1; i > 0; --i)
        {
            // j runs from 0 to i inclusive; this inside-out swap gives each order of the board
            // equal chance.
            int j = UnityEngine.Random.Range(0, i + 1);
            char letter = board[i];
            board[i] = board[j];
            board[j] = letter;
        }
    }

    public char ChooseRandomVowel()
    {
        char toReturn = vowelsList[UnityEngine.Random.Range(0, vowelsList.Count)];

        // Vowels are chosen uniformly, not by weight, and retried until one still has an entry in
        // weightedList; one entry is then removed.
        while(!weightedList.Contains(toReturn))
        {
            toReturn = vowelsList[UnityEngine.Random.Range(0, vowelsList.Count)];
        }

        weightedList.Remove(toReturn);

        return toReturn;
    }

    public char ChooseRandomConsonant()
    {
        // A weighted draw that retries on vowels, then removes one copy so later draws see fewer
        // of that letter.
        char toReturn = weightedList[UnityEngine.Random.Range(0, weightedList.Count)];

        while (vowelsList.Contains(toReturn))
        {
            toReturn = weightedList[UnityEngine.Random.Range(0, weightedList.Count)];
        }

        weightedList.Remove(toReturn);

        return toReturn;
    }

    public char ChooseRandomCharacter()
    {
        // A weighted draw of any letter, removing the copy drawn.
        char toReturn = weightedList[UnityEngine.Random.Range(0, weightedList.Count)];

        weightedList.Remove(toReturn);

        return toReturn;
    }
}
