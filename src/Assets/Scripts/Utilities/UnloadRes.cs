/*
 * Unloads each asset in listMaterials and listTextrue through Resources.UnloadAsset when this
 * component is destroyed; a null list is skipped.
 */
using UnityEngine;
using System.Collections.Generic;
public class UnloadRes : MonoBehaviour
{
    public List<Object> listMaterials;
    public List<Object> listTextrue;

    void Start()
    {

    }

    //在壳示例进入下一个壳实例前-删除上一个资源集合
    void OnDestroy()
    {
        int len = 0;
        int i = 0;

        if (listMaterials != null)
        {
            len = listMaterials.Count;
            for (i = 0; i < len; i++)
            {
                Resources.UnloadAsset(listMaterials[i]);
            }
        }

        if (listTextrue != null)
        {
            len = listTextrue.Count;
            for (i = 0; i < len; i++)
            {
                Resources.UnloadAsset(listTextrue[i]);
            }
        }
    }
}
