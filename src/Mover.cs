using UnityEngine;
using UnityEngine.UI;

public class Mover : MonoBehaviour
{
    private float xPos = -2f;                                       // x position of player
    public int userScores;                                          // Player's score
    public Text txt;                                                // Score field
    public float speed;                                             // Speed of ball 
    private float zPos;                                             // z-Position of ball
    private float yPos;                                             // y position of ball
    public float startZPos = -0.46f;                                // Base z position of ball
    public float amplitude;
    public bool jump;                                               // Jump condition

    public int level = 1;                                           // Current level 
    public Text levelTxt;                                           // Level field
    public GameObject pauseMenuUI;                                  // Game Manipulation Menu
    public GameObject pauseImage;                                   // Pause Screen
    public Text winnerTxt;                                          // Text congratulating the transition to the next level
    private Rigidbody rb;                                           // Physics
    public GameObject save;                                         // Pointer to script save
    public GameObject load;                                         // Pointer to script load
    public int BestScore;                                           // The best user score
    public Text BestTxt;                                            // Best score field
    public GameObject PauseBtnMenu;                                 // Game Manipulation Menu

    public int loseCounts;                                          // user loses counter

    // Start is called before the first frame update
    void Start()
    {
        xPos = -1.6f;
        speed = 0;
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {

        // Movement is tied to frames, not time: each frame adds speed * 0.02, so at speed 36 the
        // ball moves 0.72 units per frame whatever the frame rate.
        zPos += speed * 0.02f;
        // For PC
        if (Input.GetMouseButtonDown(0))
        {
            // Exact float compares work only because xPos is only ever set to these same literals;
            // a lane value changed in one place must be changed in all.
            if (xPos == -1.6f)
            {
                xPos = -2.8f;
            }
            else if (xPos == -2.8f)
            {
                xPos = -1.6f;
            }

        }
        // For Mobiles
        if (Input.touchCount == 1)
        {
            Swipe();
        }
        // Keep the ball inside the lanes
        if (xPos < -3.3f)
        {
            // Pushes the ball back toward the lanes by 0.3 per frame; the lane values -2.8 and
            // -1.6 both sit inside -3.3..-1.2, so this never fires for them.
            xPos += 0.3f;
        }
        else if (xPos > -1.2f)
        {
            xPos += -0.3f;
        }
        
        // While jumping, yPos keeps its last value and the position write below pins the ball's
        // height, because gravity was turned off by Jumper.
        if(jump == false)
        {
            yPos = transform.position.y;
        }


        Quaternion rot = Quaternion.AngleAxis(speed, Vector3.right);            // Ball roll on its axis
        transform.rotation = transform.rotation * rot;                          // Ball roll
        // Position is written directly every frame, so physics only decides the ball's roll and
        // collisions, never where it ends up.
        transform.position = new Vector3(xPos, yPos, zPos);                     

    }
    // Swipe function for mobiles
    void Swipe()
    {
        Vector2 finger = Input.GetTouch(0).deltaPosition;
        // Only mostly horizontal swipes switch lanes; a right swipe always picks -1.6 and a left
        // swipe -2.8.
        if (Mathf.Abs(finger.x) > Mathf.Abs(finger.y))
        {
            if (finger.x > 0)
            {
                xPos = -1.6f;


            }
            else if (finger.x < 0)
            {
                xPos = -2.8f;
            }
            else
            {
                // Reached only when x is zero, which the outer test rules out for a horizontal
                // swipe, so this toggle does not run.
                if (xPos == -1.6f)
                {
                    xPos = -2.8f;
                }
                else if (xPos == -2.8f)
                {
                    xPos = -1.6f;
                }

            }

        }                                          
    }


    // Collide functions
    void OnCollisionEnter(Collision collision)
    {
        // Obstacles detection
        if (collision.gameObject.CompareTag("GrowingObstacle"))
        {
            GameOver();
        }
        // Falling detection
        if (collision.gameObject.CompareTag("GameOver"))
        {
            GameOver();
        }

        // Collision with floor detection
        if (collision.gameObject.CompareTag("Floor"))
        {
            jump = false;
        }

        // Go to next level detection
        if (collision.gameObject.CompareTag("nextLevel"))
        {
            // Deactivating and reactivating around the teleport keeps the move from registering as
            // travel through the level.
            loseCounts = 0;                                                                         // Set user loses counter to zero
            gameObject.SetActive(false);
            // Set Default player position
            xPos = -1.6f;
            yPos = -0.46f;
            zPos = -1.5f;
            transform.position = new Vector3(xPos, yPos, zPos);
            gameObject.SetActive(true);
            // Increase player speed each level
            if (level > 26)
            {
                // Speed grows by 0.5 up to level 27 and by 1 after, so from a start of 36 level 27
                // runs at 49.
                speed += 1;
            }
            else
            {
                speed += 0.5f;
            }
            
            level += 1;
            levelTxt.text = "Level: " + level.ToString();                                           // Set level field
            // level was incremented above, so level - 1 is the one just finished.
            winnerTxt.text = "Level "+ (level - 1) +" completed";
            if(userScores > BestScore)
            {
                BestScore = userScores;
            }
            BestTxt.text = "Best score: " + BestScore;
            // Generate new enviroment
            pauseImage.GetComponent<PauseMenu>().Pause();
            PauseBtnMenu.GetComponent<PauseBtn>().ChangeLevelDesign();
            // A rewarded video every fifth level reached, counted after the increment.
            if(level % 5 == 0)
            {
                AdController.instance.ShowRewardedVideo();
            }
        }

        // Out of bounds detection
        else if (collision.gameObject.CompareTag("Out"))
        {
            GameOver();
        }
        // Coin detection
        if (collision.gameObject.CompareTag("Scores"))
        {
            // Each coin is worth the current level, so a coin on level 4 adds 4 points.
            userScores += level;
            txt.text = "Score: " + userScores.ToString();
            Destroy(collision.gameObject);
        }
    }

    // Function to start game over process
    void GameOver()
    {
        loseCounts += 1;
        Debug.Log("Lose: "+loseCounts);
        gameObject.SetActive(false);
        // Set default position of user
        xPos = -1.6f;
        yPos = -0.46f;
        zPos = -1.5f;
        transform.position = new Vector3(xPos, yPos, zPos);
        gameObject.SetActive(true);
        winnerTxt.text = "Try again " + level + " level?";
        userScores = 0;
        txt.text = "Score: 0";
        // Game pause and generates new enviroment for current level
        pauseImage.GetComponent<PauseMenu>().Pause();
        PauseBtnMenu.GetComponent<PauseBtn>().ChangeLevelDesign();
        // Ads on a loss only from level 5 onward and after three losses in a row; the counter is
        // reset so the next ad needs three more.
        if(level >= 5 && loseCounts>= 3)
        {
            //Show ads
            AdController.instance.ShowRewardedVideo();
            loseCounts = 0;
        }
    }

}
