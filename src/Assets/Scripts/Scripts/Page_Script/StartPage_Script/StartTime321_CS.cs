/*
 * Shows a countdown by keeping exactly one of four child objects active at a time: OnSpawned shows
 * obj_103, then Run3_2, Run2_1 and Run1_go step through obj_102, obj_101 and obj_104. Over
 * notifies objTarget with Time321_Call and hands the object back to ObjectManager.
 */
using UnityEngine;

public class StartTime321_CS : MonoBehaviour
{
	public GameObject obj_101;

	public GameObject obj_102;

	public GameObject obj_103;

	public GameObject obj_104;

	public GameObject objTarget;

	private string strFunc_Call = "Time321_Call";

    void OnSpawned()
    {
		obj_103.SetActive(true);
		obj_101.SetActive(false);
		obj_102.SetActive(false);
		obj_104.SetActive(false);
    }

	private void Start()
	{
	}

	public void Run3_2()
	{
		obj_102.SetActive(true);
		obj_103.SetActive(false);
		obj_101.SetActive(false);
		obj_104.SetActive(false);
	}

	public void Run2_1()
	{
		obj_101.SetActive(true);
		obj_102.SetActive(false);
		obj_103.SetActive(false);
		obj_104.SetActive(false);
	}

	public void Run1_go()
	{
		obj_104.SetActive(true);
		obj_101.SetActive(false);
		obj_102.SetActive(false);
		obj_103.SetActive(false);
	}

	public void Over()
	{
		if (this.gameObject != null)
		{
			if (objTarget != null && !string.IsNullOrEmpty(this.strFunc_Call))
			{
				objTarget.SendMessage(this.strFunc_Call);
			}
			// The object is returned through ObjectManager under the Game pool name rather than
			// destroyed.
			ObjectManager.Destroy(Enum_PoolName.Game.ToString(), this.transform);
		}
	}
}
