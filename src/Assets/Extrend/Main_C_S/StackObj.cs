/// <summary>
/// Record that pairs a pushed game object with its stack position and a name string.
/// </summary>
public class StackObj {

	public UnityEngine.GameObject obj;
	public int index;
	public string name_obj = string.Empty;

	public StackObj (UnityEngine.GameObject obj, int index, string str)
	{
		this.obj = obj;
		this.index = index;
		this.name_obj = str;
	}


}
