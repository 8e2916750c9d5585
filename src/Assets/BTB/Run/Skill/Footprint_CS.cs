/*
 * Keeps a static, list-backed stack of game objects: PressIn tags each pushed object with a rising
 * index, and Popup removes and returns the entry whose index equals index_current, then lowers
 * that counter.
 */
using System.Collections.Generic;

public class Footprint_CS
{

	public Footprint_CS ()
	{

	}

	public static StackObj stackObj;
	public static bool isOpenFoot = false;
	public static int index_current = 0;
	public static List<StackObj> ListStackObj = new List<StackObj>();

	public static void PressIn(UnityEngine.GameObject obj)
	{
		index_current++;

		ListStackObj.Add(new StackObj(obj, index_current, obj.name));
	}

	public static StackObj Popup()
	{
		// Reset first so that a search with no matching index returns null; in that case
		// index_current stays unchanged.
		stackObj = null;

		// An empty list also resets isOpenFoot and the counter through Clear.
		if (ListStackObj.Count == 0) {
			Clear();
			dradevan.Tools.Debug.Log("ListStackObj.Count < 0................err~~~~~~~~~~~~");
			return null;
		}

		for (int i = 0; i < ListStackObj.Count; i ++) {
			if (ListStackObj[i].index == index_current) {
				index_current--;
                stackObj = ListStackObj[i];
				ListStackObj.Remove(ListStackObj[i]);
				break;
			}
		}

        return stackObj;
	}

	public static void PrintObjData()
	{
		for (int i = 0; i < ListStackObj.Count; i++) {
			dradevan.Tools.Debug.Log("-------------" + ListStackObj[i].index + "  name = " + ListStackObj[i].name_obj);
		}
	}

	public static void Clear()
	{
		isOpenFoot = false;
		index_current = 0;
		ListStackObj.Clear();
	}

    public static int GetLength()
    {
        return ListStackObj.Count;
    }

}
