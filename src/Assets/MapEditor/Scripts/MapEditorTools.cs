using UnityEngine;

/// <summary>
/// 地图编辑器的工具类
/// </summary>
public class MapEditorTools
{
	/// <summary>
	/// Shared static array, so a change made by any caller is seen by all of them.
	/// </summary>
	public static string[] arrEnemyPrefabName = new string[]
	{
		//最基本的怪
		"Enemy1",
		//章鱼弹的弟子
		"ZhutianTongzi",
		//最基础的怪2
		"Enemy2",
		//眼睛型怪
		"HJ_Enemy_Eye",
		//老鼠怪
		"HJ_Enemy_LaoShu"
	};

}
