/*
 * Hides its game object after a given number of seconds: Run starts a once-per-second count, so
 * Run(3) deactivates it at about three seconds.
 */
using UnityEngine ;
using dradevan.Item;

public class EffectTools : MonoBehaviour
{
	private float fHideTime ;

	private float fCurrentTime ;


	// Use this for initialization
	void Start ()
	{
	
	}

	/// <summary>
	/// Run.
	/// </summary>
    public void Run(float hideTime)
    {
		fHideTime = hideTime ;
		fCurrentTime = 0 ;
		InvokeRepeating("CheckTime" , 1.0f , 1.0f);
    }
	void CheckTime()
	{
		fCurrentTime ++ ;
		if( fCurrentTime >= fHideTime )
		{
			CancelInvoke();
			gameObject.SetActive( false );
		}
	}
}
