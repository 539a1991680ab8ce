using UnityEngine;

/// <summary>
/// Plays the attached AudioSource once after a short random delay, then again after much longer
/// random gaps.
/// </summary>
public class AmbientAudioController : MonoBehaviour
{
    private AudioSource source;
    private Timer audioDelayTimer;

    private void Awake()
    {
        source = gameObject.GetComponent<AudioSource>();
        audioDelayTimer = gameObject.AddComponent<Timer>();
    }

    // Start is called before the first frame update
    void Start()
    {
        audioDelayTimer.Duration = Random.Range(10f, 30f);
        audioDelayTimer.Run();
    }

    // Update is called once per frame
    void Update()
    {
        // A new gap starts only after the clip ends and the timer finishes, so plays never
        // overlap.
        if(!source.isPlaying && audioDelayTimer.Finished)
        {
            source.Play();
            audioDelayTimer.Duration = Random.Range(300f, 1000f);
            audioDelayTimer.Run();
        }
    }
}
