/// <summary>
/// Holds one entry of GodBLL.publicData.missionOther: target i_num_finshed, progress in i_num_curr
/// or f_time_curr, comparison mode str_MissionType ("1" stay at or below, "2" reach or exceed), and
/// state. SetWord needs at least two elements.
/// </summary>
public class MissionOther_Node_33 {

	public string str_MissionId;              //任务ID
	public string str_MissionType;            //任务类型

	public string str_TextShow;               //这是显示播报的文本.
	public int i_num_finshed;                 //任务目标值
	public int i_num_curr;                    //当前值

	public string enumType;
	public float f_time_curr;                 //当前游戏的用时.
	public string strIndex;
	public string strStartWord;
	public string strEndWord;

	public enum Enum_Finshed_Type {
		None,
		未完成,
		进行中,
		已完成,
		失败,
	}
	public Enum_Finshed_Type enum_finshed_type;

	#region 方法.
	public void SetWord(string[] arr)
	{
		if (arr.Length >= 2) {
			this.strStartWord = arr[0];
			this.strEndWord = arr[1];
		}
	}
	#endregion
}
