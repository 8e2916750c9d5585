/*
 * Notice panel that builds one numbered label per notice string, stacking them downward from a
 * fixed start. On OK it can open the login reward view, then destroys itself.
 */
using UnityEngine;
using dradevan.Tools;

public class UI_GongGao : MonoBehaviour {

	public GameObject objPanel;
	private bool isSetting;
	// Use this for initialization
	void Start () {
	
	}
	public void Init(string[] data_gongGao, bool isSetting)
	{
        // The first label sits at local (-300, 110), and each later one goes below the previous by
        // that label's height plus 10.
        int iX = -300;
        int iY = 110;
        this.isSetting = isSetting;
        int nextY = 0;
        for (int i = 0; i < data_gongGao.Length; i++)
        {
            string pName;
            pName = "GongGao_LabelNode";
            string strPath;
            strPath = ConstTools.GetPrefabPath(pName, Enum_PrefabType.UI);
            GameObject tPrefabA = Resources.Load(strPath) as GameObject;
            GameObject tPrefabB = Instantiate(tPrefabA, Vector3.zero, Quaternion.identity) as GameObject;
            int n = i + 1;
            tPrefabB.transform.parent = objPanel.transform;
            tPrefabB.transform.name = pName + "_" + n;
            tPrefabB.transform.localScale = Vector3.one;
            var label = tPrefabB.transform.GetComponent<UILabel>();
            label.text = n+"、"+data_gongGao[i];
            tPrefabB.transform.localPosition = new Vector3(iX, iY - nextY, 0f);
            // Example: labels 40 and 60 high put the first at y=110, the second at y=60 and the
            // third at y=-10.
            nextY += label.height+10;
        }
	}
    public void ClickOK()
    {
        // isSetting comes from Init; when it is false, closing the panel goes on to the login
        // reward view.
        if (!isSetting)
        {
            MainMenuBLL.ins.LoadViewLogin_JiangLi();
        }
        DestroyImmediate(gameObject);
    }
}
