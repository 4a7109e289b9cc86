using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{

    public GameObject bollSpeed;                            // User speed which was change to 0
    public GameObject pauseMenuCanvas;                      // Game management menu
    public float ballS;                                     // temp
    public float temp;                                      // temp 
    public GameObject save;                                 // Pointer to script Saver
    public Text txt;                                        // Clear score field
    public Text levelTxt;                                   // Game level field
    public Text bestTxt;                                    // Best score field

    // This function runs when user loses and want to return to the beginning of the level, or need to change enviroment after winning
    public void Pause()
    {
        Debug.Log("Speed" + bollSpeed.GetComponent<Mover>().speed);

        // Speed is read before being zeroed and written to the saved speed key after Save, because
        // Save stores the already zeroed speed and would otherwise leave 0.
        temp = bollSpeed.GetComponent<Mover>().speed;                                       // Get user speed for save function
        bollSpeed.GetComponent<Mover>().speed = 0;                                          // Change speed to 0 for freeze time
        pauseMenuCanvas.SetActive(true);                                                    // Open game management menu
        // Save must run while speed is 0 so the score, level and best are stored, then the speed
        // key is overwritten with the real speed.
        save.GetComponent<Saver>().Save();                                                  // True save function   
        PlayerPrefs.SetFloat("speed", temp);                                                // Save user speed
    }

}
