using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelSelectionSwipe : MonoBehaviour{

    /// <summary>
    /// Scrollbar values to snap to, one per page, in swipe order.
    /// </summary>
    public float[] checkpoints;
    private Scrollbar scrollbar;
    private float finalVal;
    private int finalIndex;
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
        scrollbar = obj.GetComponent<Scrollbar>();
        //If the difference between the current scrollbar value is greater than some arbitrary distance
        if(Mathf.Abs(scrollbar.value - finalVal) > dist)
        {
            //If the swipe direction is positive and finalIndex is within the bounds of the checkpoints array
            if(scrollbar.value - finalVal > 0 && finalIndex < checkpoints.Length - 1)
            {
                // Bounds check above keeps finalIndex inside checkpoints.
                finalIndex += 1;
            }
            //Say I swiped in the negative direction AND finalIndex is greater than 0     
            else if(scrollbar.value - finalVal < 0 && finalIndex > 0)

            {
                finalIndex -= 1;
            }
        }

        //This is our final destination we will go towards
        finalVal = checkpoints[finalIndex];

        //Go towards that destination
        StartCoroutine("ChangeRect");
    }

    /// <summary>
    /// Scrolls at one scrollbar unit per second toward finalVal, then clamps to it exactly since
    /// the step overshoots.
    /// </summary>
    IEnumerator ChangeRect()
    {
        if (scrollbar.value < finalVal)
        {
            // do-while runs at least one frame even when already at the target, then the clamp
            // corrects it.
            do
            {
                //Go up over time
				scrollbar.value += (1f) * Time.deltaTime;
                yield return null;
            }
            while (scrollbar.value < finalVal);
            //Set it to stop exactly at the end
            //The primary reason fore doing this is because OnPointerUp only performs finite change
            scrollbar.value = finalVal;
        }
        else
        {
            do
            {
                //Go down over time
                scrollbar.value -= (1f) * Time.deltaTime;
                yield return null;
            }
            while (scrollbar.value > finalVal);
            scrollbar.value = finalVal;
        }
    }
    
}
