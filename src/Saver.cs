using UnityEngine;

/*Both the save and load functions are used only as a temporary solution, 
since the user's progress is stored in the mover and pausebtn scripts.
*/
public class Saver : MonoBehaviour
{

    public GameObject player;                               // Player 
    private int lev;                                        // Save current level


    // Save function used for save user progress
    public void Save()
    {
        PlayerPrefs.SetInt("scores", player.GetComponent<Mover>().userScores);              // Save user scores
        PlayerPrefs.SetFloat("speed", player.GetComponent<Mover>().speed);                  // Save user speed
        lev = player.GetComponent<Mover>().level;                                           // Get current level
        // A level of 0 is stored as 1, so a loaded level is never below 1 from this path.
        if (lev == 0)
        {
            lev = 1;
        }
        Debug.Log("Level save:  " + lev);
        PlayerPrefs.SetInt("level", lev);                                                   // Save user level
        // Best score is written as Mover holds it, so it must be updated before Save is called.
        PlayerPrefs.SetInt("best", player.GetComponent<Mover>().BestScore);                 // Save user best score
    }
    // Load function, currently does nothing
    public void Load()
    {
    }

}
