/*
 * Builds a vertical stack of labels under objWin, one per heading in strArr, each heading shown in
 * a colour prefix and followed by the caller's text; DestroyMyself removes the whole object.
 */
using UnityEngine;

public class Message_Label_CS : MonoBehaviour 
{
    public GameObject objWin;
    [SerializeField]
    private string[] strArr = { "属性概述:", "冲客共有属性:", "冲客特殊属性:" };

	// Use this for initialization
	void Start () 
    {
        
	}

    public void InitLabels(string[] strLabels)
    {
        //创建子物体
        int y = 0;
        GameObject label_Prafeb = Resources.Load("Prefabs/UI/Message_Info_Node") as GameObject;


        // strLabels needs at least strArr.Length entries (three by default), or indexing throws.
        // Each label sits at 400 minus the heights of the labels above it, e.g. heights 40 and 60
        // place the three labels at 400, 360 and 300.
        for (int i = 0; i < strArr.Length; i++)
        {
            GameObject node_label_Object = GameObject.Instantiate(label_Prafeb, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;//创建子物体 

            node_label_Object.transform.parent = objWin.transform;//设置父物体 

            node_label_Object.transform.name = "info_" + i;

            UILabel uilabel = node_label_Object.transform.GetComponent<UILabel>();

            //设置每一个方块的位置
            node_label_Object.transform.localPosition = new Vector3(0, 400 - y, 0);

            node_label_Object.transform.localScale = new Vector3(1f, 1f, 1f);

            //如果进行资源导入时，这部分就可以改变
            uilabel.text =  dradevan.Tools.ConstValue.strColor_yellow + strArr[i] + "[-]\n" + strLabels[i];

            y += uilabel.height;
        }
    }

    public void DestroyMyself()
    {
        //销毁 
        if (gameObject)
        {
            // The gameObject check uses Unity's null test, which is false once the object has been
            // destroyed.
            Destroy(gameObject);
        }
    }
}
