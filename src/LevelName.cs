/*
 * Holds a level name in a public field and has no behavior.
 */
using UnityEngine;

public class LevelName : MonoBehaviour {

    public string Level_Name;
}
