/*
 * Drives the player ball on the main menu. It answers GameManager's double-click event with a
 * random Happy or Angry animation trigger. When a target is chosen, it takes the target's color
 * and launches itself toward it.
 */
using UnityEngine;

public class SolaMaiMenu : MonoBehaviour {

    private GameController solaController;
    private Animator anim;
	// Use this for initialization
	void Start () {
        // The handler is added here and removed in OnDestroy, so the shared event keeps no handler
        // for a destroyed object.
        GameManager.Instance.DoubleClick.OnDoubleClick += Response;
        solaController = GetComponent<GameController>();
        anim = transform.Find("PlayerFireBall").GetComponent<Animator>();
	}
	
    void Response()
    {
        // Int Range excludes 2, so each trigger has even odds.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            anim.SetTrigger("Happy");
        }
        else
        {
            anim.SetTrigger("Angry");
        }
    }
    public void MoveToTarget(GameObject target)
    {
        solaController.ChangeColor(target.name);
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        // Because the direction is normalized, the push always has magnitude 2000 whatever the
        // distance to the target.
        GetComponent<Rigidbody2D>().AddForce(Vector3.Normalize(target.transform.position - transform.position) * 50f * 40f);
        target.GetComponent<CircleCollider2D>().enabled = true;


    }

    void OnDestroy()
    {
        GameManager.Instance.DoubleClick.OnDoubleClick -= Response;
    }

	public void RateMe()
	{
		PlayerPrefs.SetInt("Rate_Me",1);
		Application.OpenURL("market://details?id=com.example.rebound");
		Debug.Log("<>LOD");
	}
}
