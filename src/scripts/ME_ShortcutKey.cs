using UnityEngine;

/// <summary>
/// 编辑器中响应键盘操作的代码
/// </summary>
public class ME_ShortcutKey : MonoBehaviour 
{
    /// <summary>
    /// Public fields are serialized by Unity and can be set in the Inspector.
    /// </summary>
    public GameObject objModelList;             // 模型列表
    public GameObject objEventList;             // 事件列表

	// Use this for initializaion
	void Start ()
    {
        
	}
}
