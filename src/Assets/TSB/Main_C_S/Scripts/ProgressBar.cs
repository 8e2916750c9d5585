using UnityEngine;
using dradevan.Tools;

/// <summary>
/// Fills a progress sprite with current divided by max, capped at 1. It shows the same ratio in an
/// optional label, then either redraws the boss marker in endless mode or passes the ratio to the
/// run UI.
/// </summary>
public class ProgressBar : MonoBehaviour 
{

	public UISprite spriteProgress;
	public UILabel labelProgressNum;

	// Use this for initialization
	void Start () 
	{
	
	}

	public void Set(float maxValue, float currentValue, GameUIRootBLL uiRoot)
	{
		// For example 50 of 200 gives 0.25, while 250 of 200 gives 1.25, which the next line caps
		// at 1.
		float drawPercent = (float)currentValue / maxValue;
		drawPercent = drawPercent <= 1? drawPercent : 1;
		if (spriteProgress != null) 
		{
			spriteProgress.fillAmount = drawPercent;
		}
		if (labelProgressNum != null) 
		{
			labelProgressNum.text = drawPercent.ToString();
		}

		if (uiRoot != null)
		{
			if (ConstValue.isEndless)
			{
				uiRoot.DrawBiaoJi_Boss();
			}
			else
			{
				uiRoot.UpdateRunUI(drawPercent);
			}
		}

	}

}
