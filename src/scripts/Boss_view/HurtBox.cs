/*
 * Axis-aligned box test for hit areas, with a separate min and max per axis in whatever frame the
 * caller uses; the bounds are inclusive.
 */
using UnityEngine;

public struct HurtBox
{
	private float xMin;
	private float xMax;
	private float yMin;
	private float yMax;
	private float zMin;
	private float zMax;

	/// <summary>
	/// Builds a symmetric box: HurtBox(2, 1, 3) spans x from -2 to 2, y from -1 to 1 and z from -3
	/// to 3. A negative half-size makes min exceed max, which logs an error.
	/// </summary>
	public HurtBox(float x, float y, float z)
	{
		xMin = -x;
		xMax = x;

		yMin = -y;
		yMax = y;

		zMin = -z;
		zMax = z;

		if(xMax < xMin || yMax < yMin || zMax < zMin)
		{
			dradevan.Tools.Debug.LogError("HurtBox初始化错误，请检查输入数值");
		}
	}
	
	public HurtBox(float xMin_, float xMax_, float yMin_, float yMax_, float zMin_, float zMax_)
	{
		xMin = xMin_;
		xMax = xMax_;
		
		yMin = yMin_;
		yMax = yMax_;
		
		zMin = zMin_;
		zMax = zMax_;

		if(xMax < xMin || yMax < yMin || zMax < zMin)
		{
			dradevan.Tools.Debug.LogError("HurtBox初始化错误，请检查输入数值");
		}
	}

	public bool IsPtInBox(Vector3 pt)
	{
		if(pt.x > xMax || pt.x < xMin)
		{
			return false;
		}
		if(pt.y > yMax || pt.y < yMin)
		{
			return false;
		}
		if(pt.z > zMax || pt.z < zMin)
		{
			return false;
		}

		return true;
	}
}
