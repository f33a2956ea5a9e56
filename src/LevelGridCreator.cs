/*
 * Builds a two-row, five-column grid of level buttons once in Start. Each button shows its level's
 * unlock state, stars and best time from the game data and reports to the menu handler. OnEnable
 * refreshes the same buttons whenever the menu is shown again.
 */
using UnityEngine;

public class LevelGridCreator : MonoBehaviour
{
    // Define all
    public GameDataCache gameData;
    public LevelSelectMenuHandler MenuHandler;
    public GameObject levelButtonPrefab;

    public int FirstLevelNumber = 1;
    public float xSpacing = 1.0f;
    public float ySpacing = 1.6f;

    /// <summary>
    /// Ten slots for the fixed 2×5 grid; slot x*5+y holds level slot+FirstLevelNumber.
    /// </summary>
    private LevelButton[] levelButtons = new LevelButton[10];
    private bool levelIconsCreated;

    //-----------------------------------------------------------------------------
    void Start()
    {
        // Create the level grid
        for (int x = 0; x < 2; x++)
        {
            for (int y = 0; y < 5; y++)
            {
                // Row x, column y: with FirstLevelNumber 1, row 1 column 3 is level 9.
                int levelNum = x * 5 + y + FirstLevelNumber;
                var gObject = Instantiate(levelButtonPrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                gObject.transform.parent = transform;
                // Columns sit at -2 to 2 times xSpacing around the parent; rows sit at +0.8 and
                // -0.8 with the default ySpacing of 1.6.
                gObject.transform.localPosition = new Vector3(xSpacing * (y - 2), -ySpacing * (x - 0.5f), 0);
 
                levelButtons[x * 5 + y] = gObject.GetComponent<LevelButton>();
                levelButtons[x * 5 + y].SetLevel(levelNum,
                    gameData.GetLevelUnlocked(levelNum),
                    gameData.GetStarsForLevel(levelNum),
                    gameData.GetBestTimeForLevel(levelNum));

                var buttonScript = gObject.GetComponent<tk2dButtonScript>();
                buttonScript.buttonHandler = MenuHandler;
            }
        }
        
        levelIconsCreated = true;
    }

    //-----------------------------------------------------------------------------
    void OnEnable()
    {
        // OnEnable can run before Start on the first activation, when no buttons exist yet.
        if (levelIconsCreated)
        {
            for (int p = 0; p < levelButtons.Length; p++)
            {
                levelButtons[p].UpdateLevelState(
                    gameData.GetLevelUnlocked(p + FirstLevelNumber),
                    gameData.GetStarsForLevel(p + FirstLevelNumber),
                    gameData.GetBestTimeForLevel(p + FirstLevelNumber));
            }        
        }
    }

}
