using UnityEngine;

/// <summary>
/// Counts game time from Run(); Finished turns true once a run has lasted Duration seconds.
/// </summary>
public class Timer : MonoBehaviour
{
    public float Duration { get; set; }

    private float elapsed;
    private bool running;

    // False before the first run and again after each new Run().
    public bool Finished
    {
        get { return running && elapsed >= Duration; }
    }

    public void Run()
    {
        elapsed = 0;
        running = true;
    }

    // Update is called once per frame
    void Update()
    {
        if(running)
        {
            elapsed += Time.deltaTime;
        }
    }
}
