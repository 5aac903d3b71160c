/*
 * Locks a level-select button unless PlayerPrefs holds a nonzero value under Galaxy followed by
 * the button's own label text.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelsAllowance : MonoBehaviour {

    public string Galaxy;

    private string num;

    // Use this for initialization
    void Start() {
        num = gameObject.GetComponentInChildren<Text>().text;
        
        if (num == "15") {
            Debug.Log("here");
        }

        // Example: Galaxy "World1_" and label "3" check the key "World1_3"; a missing key reads 0
        // and locks the button.
        if (PlayerPrefs.GetInt(Galaxy + num) == 0) {
            gameObject.GetComponent<Button>().interactable = false;
            gameObject.GetComponent<Button>().onClick = null;
            gameObject.GetComponentInChildren<Text>().color = new Color(1, 1, 1, 0.1f);
        }
    }
}
