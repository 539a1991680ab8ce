using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour
{
    /*
    * menu controller script
    * responsible of all buttons and screen switches during a scene
    */
    Canvas Canvas;
    [SerializeField]
    Canvas creditCanvas;
    GameController gameCon;
    [SerializeField]
    GameObject speedSlider;

    private void Awake()
    {
        //Finds the initial canvas

        Canvas = gameObject.GetComponent<Canvas>();
        gameCon = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<GameController>();
    }

    private void Start()
    {
        //Sets the initial canvas and the credits canvas to be unviewable, achieved by dissabling them

        creditCanvas.enabled = false;
        Canvas.enabled = false;
    }
    private void Update()
    {
        //if esc key is triggered trigger the pauseButton method

        if (Input.GetKeyDown(KeyCode.Escape)) PauseButton();
    }
    public void PauseButton()
    {
        //Method triggered by the pause button
        //if the time scale is not 0, enable the canvas and change the timescale to 0, making the game frozen
        //otherwise turn off the canvas and set the timescale to 1, evoking a resuming of the time

        if (Time.timeScale != 0)
        {
            Canvas.enabled = true;
            // Timescale 0 is what marks the game as paused; the next call reads it to decide
            // whether to resume.
            Time.timeScale = 0;

            // Hiding the slider while paused keeps Speed from setting a nonzero timescale that
            // would let the next toggle pause again.
            speedSlider.SetActive(false);
        }
        else
        {
            Canvas.enabled = false;
            creditCanvas.enabled = false;
            // Resuming always returns to speed 1, discarding any value chosen through Speed.
            Time.timeScale = 1;

            speedSlider.SetActive(true);
        }
    }
    public void Speed(float speedScale)
    {
        // A speedScale of 0 also freezes the game, and the next Escape then takes the resume
        // branch.
        Time.timeScale = speedScale;
    }
    public void QuitButton()
    {
        //Method triggered by the quit button
        //Closes the Application

        Application.Quit();
    }
    public void VolumeSlider(float percentage)
    {
        //method triggered by the adjustment of the volume slider
        //accepts a percentage from 0 to 1 and applies it as the resulting percentage of volume 

        AudioListener.volume = percentage;
    }
    public void RestartButton()
    {
        //Method triggered by the restart button
        //sets the timescale to 1, to resume time, and reloads the first scene

        Time.timeScale = 1;
        SceneManager.LoadScene(0);
    }
    public void CreditsButton()
    {
        //Method triggered by the credits button
        //if the credits canvas is dissabled enable it
        //otherwise dissable it

        if (!creditCanvas.enabled)
        {
            creditCanvas.enabled = true;
        }
        else
        {
            creditCanvas.enabled = false;
        }
    }
}
