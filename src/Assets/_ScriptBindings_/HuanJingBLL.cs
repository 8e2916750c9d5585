/*
 * Loads the HuanJing stage view when the object is spawned rather than in Start, and can move the
 * main camera under the player manager while keeping its local offset.
 */
using UnityEngine;
using dradevan.Tools;

public class HuanJingBLL : ParentBLL
{
	protected override void Start () {}

	void OnSpawned()
	{
		base.Start();
		LoadStage("View_FS_1", Enum_ViewModel.HuanJing);
	}

	public void MoveCameraInPlayer()
	{
		if (mainCamera == null) { return; }
		
		Vector3 local = mainCamera.transform.localPosition;
		mainCamera.transform.parent = playerManager.transform;
		mainCamera.transform.localPosition = local;
	}
}
