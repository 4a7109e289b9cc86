using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PauseBtn : MonoBehaviour
{

    public GameObject bollSpeed;                            // Player 
    public GameObject pauseMenuCanvas;                      // Game management menu 
    public GameObject temp1;                                // Temporarily variable
    public Text winnerTxt;                                  // Text congratulating the transition to the next level
    private float speed;                                    // Player's speed  
    public GameObject load;                                 // Pointer to the Load script
    public GameObject save;                                 // Pointer to the Save script
    private int score;                                      // Player's score
    private int level;                                      // Current level  
    private int best;                                       // Player's best score
    private float sp;                                       // Saved player's speed
    public Text txt;                                        // Field for player's scores display
    public Text levelTxt;                                   // Field for current level display
    public Text bestTxt;                                    // Field for player's best score display
    public GameObject[] obstacle;                           // Game objects template for obstacles
    public Material[] skyMaterials;                         // Array of materials for skybox
    public Material[] floorMaterials;                       // Array of materials for floor
    public GameObject coin;                                 // Game object template for coins
    private int randomBlock;                                // Random index for game objects, materials and skybox materials

    // Use this for initialization
    private void Start()
    {
        // After Pause btn enabled get level, players score, best score
        float lev = PlayerPrefs.GetInt("level");                                                                // Get current level
        // A missing key reads as 0, so a first run shows level 1.
        if(lev <= 0)
        {
            lev = 1;
        }
        levelTxt.text = "Level: " + lev;                                                                        // Set level field
        txt.text = "Score: " + PlayerPrefs.GetInt("scores");                                                    // Set player's scores field
        bollSpeed.GetComponent<Mover>().BestScore = PlayerPrefs.GetInt("best");                                 // Get player's best score
        bestTxt.text = "Best score: " + PlayerPrefs.GetInt("best");                                             // Set player's best score field
        

        ChangeLevelDesign();                                                                                    // Generate game enviroment for current level
    }

    public void Update()
    {
    
    }
    // Closes the game management menu and restores the player's progress
    public void Resume()
    {
        pauseMenuCanvas.SetActive(false);                       // Close management game menu

        // A saved speed of 0 (nothing stored yet) or the starting 36 counts as a fresh game and
        // only sets the start speed; any other value restores the whole saved progress.
        if (sp != 36 && sp != 0)
        {
            if (level <= 0)
            {
                level = 1;
            }
            bollSpeed.GetComponent<Mover>().speed = sp;                             // Set current user speed 
            bollSpeed.GetComponent<Mover>().level = level;                          // Set current user level
            bollSpeed.GetComponent<Mover>().userScores = score;                     // Set current users score
            bollSpeed.GetComponent<Mover>().BestScore = best;                       // Set current users best score
        }
        else
        {
            bollSpeed.GetComponent<Mover>().speed = 36;                             // Set game speed as 36, because user have just made registration
        }

        winnerTxt.text = " ";                                                       // Clear field which congratulate user
    }


    // Random function which generate varied game enviroment
    public void RandomObstacle(float[] xValues, float[] xValuesCoin, float[] options, int startValue)
    {
        int rowPos = startValue;                                                                                 // Z-axis position of the row and its obstacle
        // Sixteen rows spaced 12 apart: from startValue 0 the obstacles sit at z 12..192 and coins
        // 4 units before each.
        for (int i = 0; i < 16; i++)
        {
            rowPos += 12;

            int randompos = UnityEngine.Random.Range(0, 2);
            int coinPos = rowPos - 4;                                                                            // z-axis position of coin
            int posCoin = UnityEngine.Random.Range(0, 2);
            // posCoin becomes 0 or 1 in the left lane and 2 or 3 in the right, so a coin appears
            // only in the left lane, half the time, in the row where the obstacle is also in the
            // left lane.
            if (randompos == 1) { posCoin = posCoin + 2; }
            // Generate coins
            if (posCoin == 0)
            {
                Vector3 positionCoin = new Vector3(xValuesCoin[randompos], options[0] - 0.1f, coinPos);             // Position of a coin
                Instantiate(coin, positionCoin, Quaternion.identity);                                               // Generate coin
            }
            // Generate obstacles, skipping the first one
            if (i != 0)
            {
                Vector3 position = new Vector3(xValues[randompos], options[1], rowPos);                              // Position of a obstacle
                Instantiate(obstacle[randomBlock], position, Quaternion.identity);                                  // Generate obstacle
            }
        }


    }

    // Use for gernerate coins, when obstacles don't generated
    public void RandomCoins(float[] xValuesCoin, float[] options, int startValue)
    {
        int rowPos = startValue;                                                                                 // Z-axis position of the row
        for (int i = 0; i < 16; i++)
        {
            rowPos += 12;

            int randompos = UnityEngine.Random.Range(0, 2);
            // Coins from this pass sit 8 units before each row, between the ones RandomObstacle
            // places 4 units before.
            int coinPos = rowPos - 8;
            // Generate 50%
            if (UnityEngine.Random.Range(0, 2) == 1)
            {
                Vector3 positionCoin = new Vector3(xValuesCoin[randompos], options[0] - 0.1f, coinPos);             // Position of a coin
                Instantiate(coin, positionCoin, Quaternion.identity);                                               // Generate coin
            }

        }
    }
    /*The main function for new level generation. 
     * On display are puted different shyboxes and colors of towers of platforms
     * Also the arrays of possible coordinates of obstacles and coins are formed
     * And then follows the generation of obstacles and the distribution of coins
     * After that restore user progress
     */
    public void ChangeLevelDesign()                                         // Changing of level design function
    {
        // Obstacle x values are close to, but not the same as, the lane x values the ball uses.
        float[] xValues = { -2.7f, -1.685f };                               // X-values of obstacles
        float[] xValuesCoin = { -2.8f, -1.6f };                             // X-values of coins
        float[] options = { -0.2f, -0.734f };                               // Y-values of obstacles and coins
        int startValue = 0;                                                 // z coordinate from which the generation begins
        // Removing old obstacles and coins first keeps each regeneration from stacking new objects
        // on the old ones.
        DestroyAll();                                                       // remove all stones and coins


        // Index 0 of the sky and floor material arrays is never picked, and the obstacle array
        // must hold at least four entries.
        randomBlock = UnityEngine.Random.Range(1, 4);                       // Random front of obstacles were made for back of all elements
        RenderSettings.skybox = skyMaterials[randomBlock];                  // Set new sky material
        ChangeFloorMaretials(randomBlock);                                  // Set new floor material

        // Initiation of 1st enviroment for 1st level
        RandomObstacle(xValues, xValuesCoin, options, startValue);

        // Initiation of 2nd enviroment for 2nd level 
        RandomCoins(xValuesCoin, options, startValue);

        // Initiation of 3rd enviroment for 3rd level
        options[0] = -25.115f;
        options[1] = -25.629f;
        startValue = 250;
        RandomObstacle(xValues, xValuesCoin, options, startValue);

        RandomCoins(xValuesCoin, options, startValue);
        // Initiation of 4th enviroment for 4th level
        options[0] = -53.158f;
        options[1] = -53.672f;
        startValue = 495;
        RandomObstacle(xValues, xValuesCoin, options, startValue);

        RandomCoins(xValuesCoin, options, startValue);
        // Initiation of 5th enviroment for 5th level
        options[0] = -81.925f;
        options[1] = -82.419f;
        startValue = 740;
        RandomObstacle(xValues, xValuesCoin, options, startValue);

        RandomCoins(xValuesCoin, options, startValue);
        // Conclusion enviroment
        options[0] = -131.845f;
        options[1] = -132.359f;
        startValue = 1000;
        RandomObstacle(xValues, xValuesCoin, options, startValue);

        RandomCoins(xValuesCoin, options, startValue);
        // Get saved progress
        score = PlayerPrefs.GetInt("scores");
        sp = PlayerPrefs.GetFloat("speed");
        level = PlayerPrefs.GetInt("level");
        best = PlayerPrefs.GetInt("best");
    }
    // The function removes all stacks and coins
    public void DestroyAll()
    {
        GameObject[] obstacles = GameObject.FindGameObjectsWithTag("GrowingObstacle");
        GameObject[] coins = GameObject.FindGameObjectsWithTag("Scores");
        foreach(GameObject go in obstacles)
        {
            Destroy(go);
        }
        foreach(GameObject go in coins)
        {
            Destroy(go);
        }
    }

    // The function puts a material on each floor
    public void ChangeFloorMaretials(int number)
    {
        GameObject[] floors = GameObject.FindGameObjectsWithTag("Floor");
        foreach (GameObject floor in floors)
        {
            floor.GetComponent<Renderer>().material = floorMaterials[number];
        }
    }
}
