/*
 * Lets the player click a tagged source object to pick up a building preview, which then follows
 * the mouse along the ground and is dropped to spawn the real building. The first click creates
 * the preview and sets grabbed. Placement happens either on the next click or, if the button was
 * held longer than a quarter second, on release. Each attempt checks for colliders within radius
 * 4, then either spawns the real prefab with a random yaw and adds it to the matching
 * GameController list, or plays the refusal sound. ButtonLockout reads those lists for its counts.
 * The preview is destroyed in both cases.
 */
using UnityEngine;

public class BuildingPlacer : MonoBehaviour
{
    /// <summary>
    /// Set in Start from Camera.main; used both to cast the pick-up ray and to project the mouse
    /// onto the ground.
    /// </summary>
    private Camera cam;
    /// <summary>
    /// True from a successful pick-up until the next placement attempt; it gates the follow-mouse
    /// block and the timing counter.
    /// </summary>
    private bool grabbed;
    /// <summary>
    /// The preview instance that follows the mouse; its tag decides which real prefab is spawned on
    /// placement.
    /// </summary>
    private GameObject held;
    /// <summary>
    /// Preview prefabs spawned when the matching source object is clicked; each must carry the tag
    /// the placement branches check for.
    /// </summary>
    public GameObject well;
    public GameObject market;
    public GameObject school;
    public GameObject health;
    public GameObject theater;

    /// <summary>
    /// Prefab parented under every preview; its colliders are switched off together with the
    /// preview's.
    /// </summary>
    public GameObject bounder;
    /// <summary>
    /// Real building prefabs spawned at the preview's position when placement succeeds.
    /// </summary>
    public GameObject rWell;
    public GameObject rMarket;
    public GameObject rSchool;
    public GameObject rHealth;
    public GameObject rTheater;
    private GameController gameCon;

    public AudioClip pickup;
    public AudioClip place;
    public AudioClip cantPlace;

    /// <summary>
    /// Seconds the current grab has lasted; reset to zero in every frame where nothing is held, so
    /// it measures only time since pick-up.
    /// </summary>
    public float counter;
    /// <summary>
    /// Seeded with 0 in Start, so the sequence of building rotations repeats from the same values
    /// each time this component starts.
    /// </summary>
    public System.Random r;

    private void Awake()
    {
        // Fetched in Awake, so the GameController's lists and speaker are available before any
        // Update runs.
        gameCon = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<GameController>();
    }
    // Start is called before the first frame update
    void Start()
    {
        counter = 0;
        cam = Camera.main;
        r = new System.Random(0);
    }

    // Update is called once per frame
    void Update()
    {
        // Counting starts on the frame after pick-up, because the grab happens later in Update.
        // Example: at 60 frames per second, 20 frames after the grab counter is about 0.33, which
        // is past the 0.25 release threshold.
        if(grabbed)
        {
            counter += Time.deltaTime;
        }
        else
        {
            counter = 0;
        }
        //If we click, raycast. On collision, spawn corresponding object.
        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            // With nothing held, a click picks up a building; with something held, the same click
            // places it (the else branch below).
            if(!grabbed)
            {
                Ray ray = cam.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                // If the ray hits nothing, grabbed stays false and the click has no effect.
                if(Physics.Raycast (ray, out hit))
                {
                    if(hit.collider.tag == "Well")
                    {
                        held = Instantiate(well);
                        // The bounder is instantiated as a child, so it moves with the preview and
                        // is destroyed together with it.
                        Instantiate(bounder, held.transform);

                    }
                    else if(hit.collider.tag == "Market")
                    {
                        held = Instantiate(market);
                        GameObject temp = Instantiate(bounder, held.transform);
                        // For the market, the bounder is shifted 2 units along world +Z from the
                        // preview origin; the health center below uses 1 unit.
                        temp.transform.position = temp.transform.position + (2 * Vector3.forward);
                    }
                    else if(hit.collider.tag == "School")
                    {
                        held = Instantiate(school);
                        Instantiate(bounder, held.transform);
                    }
                    else if(hit.collider.tag == "HealthCenter")
                    {
                        held = Instantiate(health);
                        GameObject temp = Instantiate(bounder, held.transform);
                        temp.transform.position = temp.transform.position + Vector3.forward;
                    }
                    else if(hit.collider.tag == "Theater")
                    {
                        held = Instantiate(theater);
                        Instantiate(bounder, held.transform);
                    }
                    else
                    {
                        // A collider with any other tag clears held, so no grab starts.
                        held = null;
                    }
                    if(held != null)
                    {
                        grabbed = true;
                        gameCon.sfxSpeaker.PlayOneShot(pickup);
                        // The bounder already exists as a child at this point, so its colliders
                        // are disabled too. This keeps the placement overlap check from detecting
                        // the preview itself.
                        Collider[] cols = held.GetComponentsInChildren<Collider>();
                        foreach(Collider c in cols)
                        {
                            c.enabled = false;
                        }
                    }
                }
            }
            else
            {

                if (held != null)
                {
                    // Any enabled collider within 4 units of the preview's origin blocks
                    // placement.
                    if (!Physics.CheckSphere(held.transform.position, 4))
                    {
                        if (held.tag == "Well")
                        {
                            // Quaternion.EulerAngles takes radians, so NextDouble's range of [0,
                            // 1) gives a yaw of up to about 57 degrees.
                            GameObject well = Instantiate(rWell, held.transform.position, Quaternion.EulerAngles(0, (float)r.NextDouble(), 0));
                            gameCon.wells.Add(well);
                            // Setting the clip and calling Play restarts the shared speaker and
                            // cuts off whatever it was playing, unlike the PlayOneShot used at
                            // pick-up.
                            gameCon.sfxSpeaker.clip = place;
                            gameCon.sfxSpeaker.Play();
                            Destroy(held);
                        }
                        else if (held.tag == "Market")
                        {
                            GameObject market = Instantiate(rMarket, held.transform.position, Quaternion.EulerAngles(0, (float)r.NextDouble(), 0));
                            gameCon.markets.Add(market);
                            gameCon.sfxSpeaker.clip = place;
                            gameCon.sfxSpeaker.Play();
                            Destroy(held);
                        }
                        else if (held.tag == "School")
                        {
                            GameObject school = Instantiate(rSchool, held.transform.position, Quaternion.EulerAngles(0, (float)r.NextDouble(), 0));
                            gameCon.schools.Add(school);
                            gameCon.sfxSpeaker.clip = place;
                            gameCon.sfxSpeaker.Play();
                            Destroy(held);
                        }
                        else if (held.tag == "HealthCenter")
                        {
                            GameObject clinic = Instantiate(rHealth, held.transform.position, Quaternion.EulerAngles(0, (float)r.NextDouble(), 0));
                            gameCon.clinics.Add(clinic);
                            gameCon.sfxSpeaker.clip = place;
                            gameCon.sfxSpeaker.Play();
                            Destroy(held);
                        }
                        else if (held.tag == "Theater")
                        {
                            GameObject theatre = Instantiate(rTheater, held.transform.position, Quaternion.EulerAngles(0, (float)r.NextDouble(), 0));
                            gameCon.theatres.Add(theatre);
                            gameCon.sfxSpeaker.clip = place;
                            gameCon.sfxSpeaker.Play();
                            Destroy(held);
                        }
                    }
                    else
                    {
                        // A blocked drop discards the preview entirely, so the player must click
                        // the source object again.
                        Destroy(held);
                        gameCon.sfxSpeaker.clip = cantPlace;
                        gameCon.sfxSpeaker.Play();
                    }
                    // Cleared after both success and failure, which also makes counter reset on
                    // the next frame.
                    grabbed = false;
                }
            }
        }
        else if (Input.GetKeyUp(KeyCode.Mouse0) && counter > 0.25f)
        {
            // Release path: it is reached only when the grab has lasted over 0.25 s, so releasing
            // the pick-up click itself does not drop the building. Example: pressing and releasing
            // within 0.1 s leaves the preview following the mouse until the next click; holding
            // for 0.5 s and releasing places it here. Because this is an else-if, a press and a
            // release in the same frame only handle the press.
            if (grabbed)
            {

                if (held != null)
                {
                    // Mirrors the click-to-place branch step for step; a change to either branch
                    // needs the same change in the other to keep both ways of dropping consistent.
                    if (!Physics.CheckSphere(held.transform.position, 4))
                    {
                        if (held.tag == "Well")
                        {
                            GameObject well = Instantiate(rWell, held.transform.position, Quaternion.EulerAngles(0, (float)r.NextDouble(), 0));
                            gameCon.wells.Add(well);
                            gameCon.sfxSpeaker.clip = place;
                            gameCon.sfxSpeaker.Play();
                            Destroy(held);
                        }
                        else if (held.tag == "Market")
                        {
                            GameObject market = Instantiate(rMarket, held.transform.position, Quaternion.EulerAngles(0, (float)r.NextDouble(), 0));
                            gameCon.markets.Add(market);
                            gameCon.sfxSpeaker.clip = place;
                            gameCon.sfxSpeaker.Play();
                            Destroy(held);
                        }
                        else if (held.tag == "School")
                        {
                            GameObject school = Instantiate(rSchool, held.transform.position, Quaternion.EulerAngles(0, (float)r.NextDouble(), 0));
                            gameCon.schools.Add(school);
                            gameCon.sfxSpeaker.clip = place;
                            gameCon.sfxSpeaker.Play();
                            Destroy(held);
                        }
                        else if (held.tag == "HealthCenter")
                        {
                            GameObject clinic = Instantiate(rHealth, held.transform.position, Quaternion.EulerAngles(0, (float)r.NextDouble(), 0));
                            gameCon.clinics.Add(clinic);
                            gameCon.sfxSpeaker.clip = place;
                            gameCon.sfxSpeaker.Play();
                            Destroy(held);
                        }
                        else if (held.tag == "Theater")
                        {
                            GameObject theatre = Instantiate(rTheater, held.transform.position, Quaternion.EulerAngles(0, (float)r.NextDouble(), 0));
                            gameCon.theatres.Add(theatre);
                            gameCon.sfxSpeaker.clip = place;
                            gameCon.sfxSpeaker.Play();
                            Destroy(held);
                        }
                    }
                    else
                    {
                        Destroy(held);
                        gameCon.sfxSpeaker.clip = cantPlace;
                        gameCon.sfxSpeaker.Play();
                    }
                    grabbed = false;
                }
            }
        }

        // Runs after the input handling, so a preview spawned this frame snaps to the mouse in the
        // same frame.
        if (grabbed && held != null)
        {
            Vector3 mousePos = Input.mousePosition;
            // Input.mousePosition has a z of 0, so z becomes the camera's height.
            // ScreenToWorldPoint treats z as distance from the camera, which reaches the y = 0
            // plane when the camera looks straight down; for example, a camera at height 40
            // projects the mouse 40 units out.
            mousePos.z += cam.transform.position.y;
            Vector3 worldMousePos = cam.ScreenToWorldPoint (mousePos);
            // Forcing y to 0 keeps the preview on the ground plane even if the projected point
            // lands above or below it.
            worldMousePos.y = 0;
            held.transform.position = worldMousePos;
        }
    }
}
