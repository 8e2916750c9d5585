/*
 * Builds the editor's item palette. At Start it loads every asset under
 * Resources/Prefabs/NSNS_Item and keeps the GameObjects whose ItemNode is shown in the editor in a
 * static list. For each kept prefab it puts one objItem button into the list for that prefab's
 * type. A clicked button passes its stored list index to AddItem, which hands that prefab to
 * mapEditor, and loading code can find a prefab by name through the static GetPrefab. The four
 * OnShow handlers switch which of the four lists is visible.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using dradevan.Tools;
using dradevan.Item;
using Debug = dradevan.Tools.Debug;

/// <summary>
/// 编辑器加载的物件列表的管理
/// </summary>
public class ME_ItemListManager : MonoBehaviour
{
    public MapEditorManager mapEditor;
    public GameObject objCamera;                // 摄像机
    public GameObject objListDiWu;              // 显示地物的列表的GameObject   
    public GameObject objListDaoJu;             // 显示道具的列表
    public GameObject objListEnemy;             // 显示敌人的列表
    public GameObject objListCollider;          // 显示碰撞器的列表
    public GameObject objItem;                  // 每一个Item的预设

    /// <summary>
    /// Static so GetPrefab can be called without an instance. It is cleared and refilled on each
    /// LoadItemPrefab, so lookups return null until Start has run, and entry i here is the prefab
    /// behind the button that stores iIndex i.
    /// </summary>
    private static List<GameObject> listPrefabs = new List<GameObject>();       //当前加载了的地物的预设列表

    void Start()
    {
        LoadItemPrefab();
    }

    /// <summary>
    /// 加载地物的预设
    /// </summary>
    private void LoadItemPrefab()
    {
        UnityEngine.Object[] objs = null;
        objs = Resources.LoadAll("Prefabs/NSNS_Item");
        // Clearing first makes the button indexes count from 0 for this load only.
        listPrefabs.Clear();
        Debug.Log("Item prefabs num: " + objs.Length);
        for (int i = 0; i < objs.Length; i++)
        {
            Debug.Log(i + " / " + objs[i]);
        }
        Transform tParent = null;
        GameObject obj;
        ItemNode node;
        for (int i = 0; i < objs.Length; i++)
        {
            tParent = null;
            obj = null;

            try
            {
                // The explicit cast throws for assets that aren't GameObjects, and the catch skips
                // them.
                obj = (GameObject)objs[i];
            }
            catch
            {
                // 加载的不是GameObject的情况，暂时先不处理
                continue;
            }

            // 根据地物类型，选择显示到对应的列表上
            node = obj.GetComponent<ItemNode>();
            // A type not listed here leaves tParent null, so its button gets no parent, while
            // Other skips the prefab before it is stored.
            switch (node.type)
            {
                case Enum_ItemType.ZhangAi:             // 地物
                    tParent = objListDiWu.transform;
                    break;
                case Enum_ItemType.DaoJu:               // 道具
                case Enum_ItemType.JinBi:
                case Enum_ItemType.ItemGroup:
                    tParent = objListDaoJu.transform;
                    break;
                case Enum_ItemType.Enemy:               // 敌人
                    tParent = objListEnemy.transform;
                    break;
                case Enum_ItemType.Collider:            // 碰撞器
                case Enum_ItemType.RefreshPoint:        // 刷新点
                    tParent = objListCollider.transform;
                    break;
                case Enum_ItemType.Other:
                    continue;
            }

            // 不需要显示在编辑器中的预设，直接掉过
            if (node.isShowInEditor == false)
            {
                // Hidden prefabs are skipped before being stored, so they take no index and
                // GetPrefab can't find them by name.
                continue;
            }

            // 加载的预设存下来以便实例化
            listPrefabs.Add(objs[i] as GameObject);

            // 实例化Item
            GameObject objItemInstance = Instantiate(objItem) as GameObject;
            objItemInstance.name = objs[i].name;
            objItemInstance.transform.parent = tParent;
            // Position and scale are reset after reparenting so the button sits at the list's
            // origin with unit scale, whatever the template's transform was.
            objItemInstance.transform.localPosition = Vector3.zero;
            objItemInstance.transform.localScale = Vector3.one;
            objItemInstance.SetActive(true);
            // Example: when the third kept prefab reaches this point, Count is 3, so the button
            // stores index 2, the slot the prefab was just added at.
            ME_ItemNode itemNode = objItemInstance.GetComponent<ME_ItemNode>();
            if (itemNode)
            {
                // 存储下预设的信息，直接用索引是因为可能会出现名字相同的预设，索引唯一
                itemNode.Set(listPrefabs.Count - 1, objs[i].name);
            }
        }

        // 刷新DiWu列表
        UIGrid grid = objListDiWu.GetComponent<UIGrid>();
        // Only the DiWu list's grid is told to reposition here.
        if (grid)
        {
            grid.repositionNow = true;
        }
    }

    /// <summary>
    /// Item点击，创建物体到场景中
    /// </summary>
    /// <param name="itemNode"></param>
    public void AddItem(GameObject itemNode)
    {
        ME_ItemNode node = itemNode.GetComponent<ME_ItemNode>();
        if (node && mapEditor)
        {
            // The index comes from ME_ItemNode.Set during loading, and nothing is added when the
            // button lacks that component or mapEditor is unset.
            mapEditor.AddItem(listPrefabs[node.iIndex]);
        }
    }

    /// <summary>
    /// 根据名字获得已经加载了的预设
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static GameObject GetPrefab(string name)
    {
        // Returns the first loaded prefab with exactly that name, or null if there is none. With
        // duplicate names, the one loaded first wins.
        return listPrefabs.FirstOrDefault(node => node.name.Equals(name));
    }

    /// <summary>
    /// 点击了显示地物的按钮
    /// </summary>
    /// <param name="obj"></param>
    public void OnShowDiWu(GameObject obj)
    {
        UIToggle toggle = obj.GetComponent<UIToggle>();
        if (toggle)
        {
            // Unchecking a toggle does nothing. Only the toggle being checked switches the lists,
            // showing its own list and hiding the other three.
            if (toggle.value)
            {
                objListDiWu.SetActive(true);
                objListDaoJu.SetActive(false);
                objListEnemy.SetActive(false);
                objListCollider.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 点击了显示道具的按钮
    /// </summary>
    /// <param name="obj"></param>
    public void OnShowDaoJu(GameObject obj)
    {
        UIToggle toggle = obj.GetComponent<UIToggle>();
        if (toggle)
        {
            if (toggle.value)
            {
                objListDiWu.SetActive(false);
                objListDaoJu.SetActive(true);
                objListEnemy.SetActive(false);
                objListCollider.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 点击了显示敌人的按钮
    /// </summary>
    /// <param name="obj"></param>
    public void OnShowEnemy(GameObject obj)
    {
        UIToggle toggle = obj.GetComponent<UIToggle>();
        if (toggle)
        {
            if (toggle.value)
            {
                objListDiWu.SetActive(false);
                objListDaoJu.SetActive(false);
                objListEnemy.SetActive(true);
                objListCollider.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 点击了显示碰撞器的按钮
    /// </summary>
    /// <param name="obj"></param>
    public void OnShowCollider(GameObject obj)
    {
        UIToggle toggle = obj.GetComponent<UIToggle>();
        if (toggle)
        {
            if (toggle.value)
            {
                objListDiWu.SetActive(false);
                objListDaoJu.SetActive(false);
                objListEnemy.SetActive(false);
                objListCollider.SetActive(true);
            }
        }
    }
}
