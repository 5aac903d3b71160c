/*
 * Holds the color state that a guide takes from a colored plane.
 */
using UnityEngine;

public class GameGuide : MonoBehaviour {

    public ColorState ColorState = ColorState.White;
}
