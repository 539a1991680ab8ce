/*
 * Greys out and disables the five building source objects each frame, based on population and how
 * many of each type are built. updateUnlocks latches market, school, clinic and theatre
 * availability once population reaches 5, 25, 100 and 500. updateButtonLocks then compares each
 * type's capped capacity figure with a value from UITracker and calls the matching enable or
 * disable method. Those methods act only on a state change, setting the material alpha and
 * collider flags on every child. resetLocks forces the starting state in Start. Counts come from
 * the GameController lists that BuildingPlacer fills.
 */
using UnityEngine;

public class ButtonLockout : MonoBehaviour
{
    /// <summary>
    /// Per-building outputs used in updateButtonLocks' capacity formula; they are public so they
    /// can be tuned in the inspector, with these values as defaults.
    /// </summary>
    public int wellOutput = 10;
    public int marketOutput = 15;
    public int schoolOutput = 25;
    public int clinicOutput = 35;
    public int theatreOutput = 45;

    private GameController gameCon;
    /// <summary>
    /// Supplies the aWat, aFoo, aEdu, aHea and aEnt values that each capacity is compared against.
    /// </summary>
    [SerializeField]
    private UITracker ui_tracker;

    /// <summary>
    /// Copied from gameCon.population at the start of each Update; only updateUnlocks reads it.
    /// </summary>
    private int currentPop;
    /// <summary>
    /// The five objects whose child renderers and colliders are toggled.
    /// </summary>
    [SerializeField]
    private GameObject well;
    [SerializeField]
    private GameObject market;
    [SerializeField]
    private GameObject school;
    [SerializeField]
    private GameObject clinic;
    [SerializeField]
    private GameObject theatre;

    /// <summary>
    /// One-way latches set by updateUnlocks; until a latch is set, that type stays disabled
    /// whatever the counts. Wells have no latch, so population never gates them.
    /// </summary>
    public bool market_unlock;
    public bool school_unlock;
    public bool clinic_unlock;
    public bool theatre_unlock;

    /// <summary>
    /// Record the current state so the enable and disable methods change materials and colliders
    /// only on an actual transition.
    /// </summary>
    public bool well_enabled;
    public bool market_enabled;
    public bool school_enabled;
    public bool clinic_enabled;
    public bool theatre_enabled;


    // Start is called before the first frame update
    void Start()
    {
        currentPop = 0;
        // Looked up in Start rather than Awake; Unity runs Start before the first Update, so
        // gameCon is set by the time Update reads it.
        gameCon = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<GameController>();
        resetLocks();
    }

    // Update is called once per frame
    void Update()
    {
        // Locks are computed before unlocks are refreshed, so a type unlocked in this frame
        // becomes clickable on the next frame.
        currentPop = gameCon.population;
        updateButtonLocks();
        updateUnlocks();
    }

    private void updateButtonLocks()
    {
        // Counts come from the GameController lists that BuildingPlacer appends to on each
        // successful placement.
        int numWells = gameCon.wells.Count;
        int numMarkets = gameCon.markets.Count;
        int numSchools = gameCon.schools.Count;
        int numClinics = gameCon.clinics.Count;
        int numTheatres = gameCon.theatres.Count;

        //Wells
        double wellCalc = 0;
        // Capacity grows by half an output per well and is capped at 1.5 outputs. Example with
        // wellOutput 10: 2 wells give 10, and 3 wells give 15, which is not below the cap of 15,
        // so the cap applies and more wells stay at 15.
        double calcNw = wellOutput * numWells * .5;
        if (calcNw < 1.5 * wellOutput)
        {
            wellCalc = calcNw;
        }
        else
        {
            wellCalc = 1.5 * wellOutput;
        }
        // Wells stay enabled when none exist or when capacity is at least aWat; unlike the other
        // types, this test uses >= and has no unlock requirement.
        if (wellCalc >= ui_tracker.aWat || numWells < 1) enableWells();
        else disableWells();
        //Lock or unlock Markets
        double marketCalc = 0;
        double calcNm = marketOutput * numMarkets * .5;
        if (calcNm < 1.5 * marketOutput)
        {
            marketCalc = calcNm;
        }
        else
        {
            marketCalc = 1.5 * marketOutput;
        }
        // && binds tighter than ||, so this reads as: unlocked, and either capacity above aFoo or
        // no markets built. With an output of 15, each market adds 7.5, capped at 22.5 from the
        // third market on.
        if (marketCalc > ui_tracker.aFoo && market_unlock || numMarkets < 1 && market_unlock) enableMarkets();
        else disableMarkets();

        //Schools
        double schoolCalc = 0;
        // Schools add a fifth of their output each: with 25, that is 5 per school, so 7 schools
        // give 35 and the eighth hits the 37.5 cap.
        double calcNs = schoolOutput * numSchools * .2;
        if (calcNs < 1.5 * schoolOutput)
        {
            schoolCalc = calcNs;
        }
        else
        {
            schoolCalc = 1.5 * schoolOutput;
        }
        if (schoolCalc > ui_tracker.aEdu && school_unlock || numSchools < 1 && school_unlock) enableSchools();
        else disableSchools();

        //Clinics
        double clinicCalc = 0;
        // With an output of 35, each clinic adds 5.25; 10 clinics reach the 52.5 cap exactly.
        double calcNc = clinicOutput * numClinics * .15;
        if (calcNc < 1.5 * clinicOutput)
        {
            clinicCalc = calcNc;
        }
        else
        {
            clinicCalc = 1.5 * clinicOutput;
        }
        if (clinicCalc > ui_tracker.aHea && clinic_unlock || numClinics < 1 && clinic_unlock) enableClinics();
        else disableClinics();

        //Theatres
        double theatreCalc = 0;
        // With an output of 45, each theatre adds 4.5; 15 theatres reach the 67.5 cap.
        double calcNt = theatreOutput * numTheatres * .1;
        if (calcNt < 1.5 * theatreOutput)
        {
            theatreCalc = calcNt;
        }
        else
        {
            theatreCalc = 1.5 * theatreOutput;
        }
        if (theatreCalc > ui_tracker.aEnt && theatre_unlock || numTheatres < 1 && theatre_unlock) enableTheatres();
        else disableTheatres();
    }

    /// <summary>
    /// Makes the wells' object fully opaque and re-enables its child colliders. Returns false
    /// without doing anything if already enabled, and true when it changed the state. Reading
    /// r.material gives each renderer its own material instance, so the alpha change does not alter
    /// the shared material asset.
    /// </summary>
    private bool enableWells()
    {
        if (well_enabled) return false;
        //Color children
        Renderer[] allObj = well.GetComponentsInChildren<MeshRenderer>();
        foreach (Renderer r in allObj)
        {
            Color color = r.material.color;
            r.material.color = new Color(color.r, color.g, color.b, 1f);
        }
        Collider[] allCol = well.GetComponentsInChildren<Collider>();
        foreach (Collider c in allCol)
        {
            c.enabled = true;
        }
        well_enabled = true;
        return true;
    }
    /// <summary>
    /// Drops the alpha to 0.2 and switches every child collider off, so mouse raycasts can no
    /// longer hit the object; the other four types fade to 0.3 instead.
    /// </summary>
    private bool disableWells()
    {
        if (!well_enabled) return false;
        //Color children
        Renderer[] allObj = well.GetComponentsInChildren<MeshRenderer>();
        foreach (Renderer r in allObj)
        {
            Color color = r.material.color;
            r.material.color = new Color(color.r, color.g, color.b, .2f);
        }
        Collider[] allCol = well.GetComponentsInChildren<Collider>();
        foreach (Collider c in allCol)
        {
            c.enabled = false;
        }
        well_enabled = false;
        return true;
    }

    /// <summary>
    /// Same transition pattern as enableWells, applied to the market object and guarded by
    /// market_enabled.
    /// </summary>
    private bool enableMarkets()
    {
        if (market_enabled) return false;
        //Color children
        Renderer[] allObj = market.GetComponentsInChildren<MeshRenderer>();
        foreach (Renderer r in allObj)
        {
            Color color = r.material.color;
            r.material.color = new Color(color.r, color.g, color.b, 1f);
        }
        Collider[] allCol = market.GetComponentsInChildren<Collider>();
        foreach (Collider c in allCol)
        {
            c.enabled = true;
        }
        market_enabled = true;
        return true;
    }
    /// <summary>
    /// Fades the market object to 0.3 alpha and disables its colliders, but only when it is
    /// currently enabled.
    /// </summary>
    private bool disableMarkets()
    {
        if (!market_enabled) return false;
        //Color children
        Renderer[] allObj = market.GetComponentsInChildren<MeshRenderer>();
        foreach (Renderer r in allObj)
        {
            Color color = r.material.color;
            r.material.color = new Color(color.r, color.g, color.b, .3f);
        }
        Collider[] allCol = market.GetComponentsInChildren<Collider>();
        foreach (Collider c in allCol)
        {
            c.enabled = false;
        }
        market_enabled = false;
        return true;
    }

    private bool enableSchools()
    {
        if (school_enabled) return false;
        //Color children
        Renderer[] allObj = school.GetComponentsInChildren<MeshRenderer>();
        foreach (Renderer r in allObj)
        {
            Color color = r.material.color;
            r.material.color = new Color(color.r, color.g, color.b, 1f);
        }
        Collider[] allCol = school.GetComponentsInChildren<Collider>();
        foreach (Collider c in allCol)
        {
            c.enabled = true;
        }
        school_enabled = true;
        return true;
    }
    private bool disableSchools()
    {
        if (!school_enabled) return false;
        //Color children
        Renderer[] allObj = school.GetComponentsInChildren<MeshRenderer>();
        foreach (Renderer r in allObj)
        {
            Color color = r.material.color;
            r.material.color = new Color(color.r, color.g, color.b, .3f);
        }
        Collider[] allCol = school.GetComponentsInChildren<Collider>();
        foreach (Collider c in allCol)
        {
            c.enabled = false;
        }
        school_enabled = false;
        return true;
    }

    private bool enableClinics()
    {
        if (clinic_enabled) return false;
        //Color children
        Renderer[] allObj = clinic.GetComponentsInChildren<MeshRenderer>();
        foreach (Renderer r in allObj)
        {
            Color color = r.material.color;
            r.material.color = new Color(color.r, color.g, color.b, 1f);
        }
        Collider[] allCol = clinic.GetComponentsInChildren<Collider>();
        foreach (Collider c in allCol)
        {
            c.enabled = true;
        }
        clinic_enabled = true;
        return true;
    }
    private bool disableClinics()
    {
        if (!clinic_enabled) return false;
        //Color children
        Renderer[] allObj = clinic.GetComponentsInChildren<MeshRenderer>();
        foreach (Renderer r in allObj)
        {
            Color color = r.material.color;
            r.material.color = new Color(color.r, color.g, color.b, .3f);
        }
        Collider[] allCol = clinic.GetComponentsInChildren<Collider>();
        foreach (Collider c in allCol)
        {
            c.enabled = false;
        }
        clinic_enabled = false;
        return true;
    }

    private bool enableTheatres()
    {
        if (theatre_enabled) return false;
        //Color children
        Renderer[] allObj = theatre.GetComponentsInChildren<MeshRenderer>();
        foreach (Renderer r in allObj)
        {
            Color color = r.material.color;
            r.material.color = new Color(color.r, color.g, color.b, 1f);
        }
        Collider[] allCol = theatre.GetComponentsInChildren<Collider>();
        foreach (Collider c in allCol)
        {
            c.enabled = true;
        }
        theatre_enabled = true;
        return true;
    }
    private bool disableTheatres()
    {
        if (!theatre_enabled) return false;
        //Color children
        Renderer[] allObj = theatre.GetComponentsInChildren<MeshRenderer>();
        foreach (Renderer r in allObj)
        {
            Color color = r.material.color;
            r.material.color = new Color(color.r, color.g, color.b, .3f);
        }
        Collider[] allCol = theatre.GetComponentsInChildren<Collider>();
        foreach (Collider c in allCol)
        {
            c.enabled = false;
        }
        theatre_enabled = false;
        return true;
    }
    /// <summary>
    /// Each flag is first set to the opposite of the wanted state, because the enable and disable
    /// methods return early when the flag already matches; without this step the starting materials
    /// and colliders would not be set. The result is wells enabled and the other four types greyed
    /// out.
    /// </summary>
    private void resetLocks()
    {
        market_unlock = false;
        school_unlock = false;
        clinic_unlock = false;
        theatre_unlock = false;
        well_enabled = false;
        market_enabled = true;
        school_enabled = true;
        clinic_enabled = true;
        theatre_enabled = true;
        enableWells();
        disableMarkets();
        disableSchools();
        disableClinics();
        disableTheatres();
    }
    /// <summary>
    /// Checked every frame, but these checks only ever set flags to true, so a later drop in
    /// population does not re-lock a type; only resetLocks, called from Start, clears them.
    /// </summary>
    private void updateUnlocks()
    {
        if (!market_unlock && currentPop >= 5)
        {
            market_unlock = true;
        }
        if (!school_unlock && currentPop >= 25)
        {
            school_unlock = true;
        }
        if (!clinic_unlock && currentPop >= 100)
        {
            clinic_unlock = true;
        }
        if (!theatre_unlock && currentPop >= 500)
        {
            theatre_unlock = true;
        }
    }
}
