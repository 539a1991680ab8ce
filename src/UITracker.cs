using UnityEngine;

/// <summary>
/// The tracked demand that ButtonLockout weighs each type's supply against; the rest of the game
/// sets it.
/// </summary>
public class UITracker : MonoBehaviour
{
    public float aWat; // water
    public float aFoo; // food
    public float aEdu; // education
    public float aHea; // health
    public float aEnt; // entertainment
}
