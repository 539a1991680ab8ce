/*
 * Loads scene 1 in the background while fading two texts from white to black, then shows a
 * spinning image and lets the new scene appear once t passes 2, about four seconds in.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class LoadingScreen : MonoBehaviour
{
    /*
     * loading screen script
     */
	public Image load;
    public Text titleTxt;
    public Text eventTxt;

    float t;
    AsyncOperation op;

    void Start()
    {
        t = 0;
        load.gameObject.SetActive(false);
        op = SceneManager.LoadSceneAsync(1);
        // Holding activation keeps this screen up until FixedUpdate releases it.
        op.allowSceneActivation = false;
    }
    void FixedUpdate()
    {
        // t rises by half a second per second, reaching 1 at two seconds; Lerp clamps beyond 1.
        t += Time.deltaTime/2;
        titleTxt.color = Color.Lerp(Color.white, Color.black, t);
        eventTxt.color = Color.Lerp(Color.white, Color.black, t);
        if (t > 1 && load.gameObject.activeSelf == false)
        {
            load.gameObject.SetActive(true);
        }
        // Both pivot coordinates come from the screen width, turning 10 degrees clockwise per
        // fixed step.
        load.transform.RotateAround(new Vector3((int)(Screen.width * 0.97), (int)(Screen.width * 0.03), 0), Vector3.forward, -10);
        if (t > 2)
        {
            op.allowSceneActivation = true;
        }
    }
}
