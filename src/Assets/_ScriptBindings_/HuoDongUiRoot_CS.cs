/*
 * Activity panel that turns on its view and key objects at start and closes itself on back. It
 * opens the ActiveModel UI prefab, destroying the other children of its parent, and passes the
 * purchase click on as a gift-pack push.
 */
using UnityEngine;
using dradevan.Tools;

public class HuoDongUiRoot_CS : MonoBehaviour
{

    public GameObject objView_1, objKeyLB;
    bool isSetting;
    // Use this for initialization
    void Start()
    {
        objKeyLB.SetActive(true);
        objView_1.SetActive(true);
    }
    public void SetType(bool isSetting)
    {
        this.isSetting = isSetting;
    }
    public void ClickBack()
    {
        DsstroyMyself();
    }
    public void Click_HuoDongReWu()
    {
        var trans = ConstTools.NewPrefab(Enum_PrefabName.ActiveModel.ToString(), Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
            if (trans)
            {
                // Walks the siblings from last to first and destroys every one whose name differs
                // from the ActiveModel prefab name, which can include this panel itself.
                for (int i = transform.parent.childCount - 1; i >= 0; i--)
                {
                    Transform child = transform.parent.GetChild(i);
                    if (child.name.Equals(Enum_PrefabName.ActiveModel.ToString())) 
                        continue;
                    if (child.gameObject != null)
                    {
                        Destroy(child.gameObject);
                    }
                }
            }
    }
    void DsstroyMyself()
    {
            if (gameObject)
                Destroy(gameObject);
    }
    public void Click_GouMai()
    {
        GodBLL.publicData.Click_LiBao_Push(Read_Data_33.Enum_ID_LiBao.冲关大礼包);
    }
}
