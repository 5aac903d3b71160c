using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelSelectionSwipe : MonoBehaviour{

    /// <summary>
    /// Scrollbar values to snap to, one per page, in swipe order.
    /// </summary>
    public float[] checkpoints;
    private Scrollbar rect;
    private float finalVal;
    private int finalInt;
    /// <summary>
    /// A release closer than this to the last snapped value counts as no swipe and snaps back.
    /// </summary>
    private float dist = 0.05f;

    private void Update()
    {
		if(Input.GetKeyUp(KeyCode.Escape))
        {
            GameManager.Instance.LoadLevel("MainMenu");
        }
    }
    /// <summary>
    /// Moves at most one page per release, so a long swipe still advances only one checkpoint.
    /// </summary>
    public void OnPointerUP (GameObject obj)
    {
        rect = obj.GetComponent<Scrollbar>();
        //If the difference between the current scrollbar value is greater than some arbitrary distance
        if(Mathf.Abs(rect.value - finalVal) > dist)
        {
            //If the swipe direction is positive and finalInt is within the bounds of the checkpoints array
            if(rect.value - finalVal > 0 && finalInt < checkpoints.Length - 1)
            {
                // Bounds check above keeps finalInt inside checkpoints.
                finalInt += 1;
            }
            //Say I swiped in the negative direction AND finalint is greater than 0     
            else if(rect.value - finalVal < 0 && finalInt > 0)

            {
                finalInt -= 1;
            }
        }

        //This is our final destination we will go towards
        finalVal = checkpoints[finalInt];

        //Go towards that destination
        StartCoroutine("ChangeRect");
    }

    /// <summary>
    /// Scrolls at one scrollbar unit per second toward finalVal, then clamps to it exactly since
    /// the step overshoots.
    /// </summary>
    IEnumerator ChangeRect()
    {
        if (rect.value < finalVal)
        {
            // do-while runs at least one frame even when already at the target, then the clamp
            // corrects it.
            do
            {
                //Go up over time
				rect.value += (1f) * Time.deltaTime;
                yield return null;
            }
            while (rect.value < finalVal);
            //Set it to stop exactly at the end
            //The primary reason fore doing this is because OnPointerUp only performs finite change
            rect.value = finalVal;
        }
        else
        {
            do
            {
                //Go down over time
                rect.value -= (1f) * Time.deltaTime;
                yield return null;
            }
            while (rect.value > finalVal);
            rect.value = finalVal;
        }
    }
    
}
