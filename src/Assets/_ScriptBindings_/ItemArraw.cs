/*
 * Arrow item that loads a hint effect under its material/effect transform on first request, and
 * can restore the tween rotation captured at that moment.
 */
using UnityEngine;
using dradevan.Tools;

public class ItemArraw : MonoBehaviour 
{
	public TweenRotation tweenRotate;
	public Transform transMaterialAndEff;
	[HideInInspector]
	public GameObject objRightEffect;
	Quaternion rotateOld = new Quaternion();
	// Use this for initialization
	void Awake () 
	{

	}

	public void LoadRightEffect()
	{
		if (transMaterialAndEff == null)
		{
			ConstTools.LogError("请注意检查transMaterialAndEff");
			return;
		}
		// Only the first successful call loads the effect and captures the rotation; later calls
		// do nothing while objRightEffect is set.
		if (objRightEffect == null)
		{
			rotateOld = tweenRotate.transform.localRotation;
			Transform tf = EffectManager.LoadEffect("Eff_Role_jiantoutishi", transMaterialAndEff, Vector3.zero, Quaternion.identity);
			objRightEffect = tf.gameObject;
		}
	}


	/// <summary>
	/// Puts back the rotation that LoadRightEffect captured.
	/// </summary>
	public void ResetRotation()
	{
		tweenRotate.transform.localRotation = rotateOld;
	}
}
