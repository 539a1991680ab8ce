using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The town's shared state, on the camera tagged MainCamera: the speaker for sound effects, the
/// population and the placed buildings of each type. The rest of the game sets the population.
/// </summary>
public class GameController : MonoBehaviour
{
    public AudioSource sfxSpeaker;
    public int population;

    public List<GameObject> wells = new List<GameObject>();
    public List<GameObject> markets = new List<GameObject>();
    public List<GameObject> schools = new List<GameObject>();
    public List<GameObject> clinics = new List<GameObject>();
    public List<GameObject> theatres = new List<GameObject>();
}
