/*
 * Shows a gesture prefab chosen by gesture type and panel size, and reports completion to its
 * parent manager. AttachGesture builds a prefab name with GetPrefabsName, obtains a Transform for
 * it from ItemManager.GetItem under this panel, and zeroes its local pose. OnGestureOK destroys
 * every child and then hands this panel to theParent. Both theParent and eGestureType are hidden
 * from the inspector, so code must assign them before these calls.
 */
using UnityEngine;

namespace dradevan.Item
{
  public class GesturePanel : MonoBehaviour
  {
    [HideInInspector]
    public ItemGestureManager theParent;
    public bool bBigPanel = true;
    [HideInInspector]
    public Enum_GestureType eGestureType = Enum_GestureType.Length;
    public static string GetPrefabsName(Enum_GestureType eType , bool bBig )
    {
      if(bBig )
      {
        switch(eType)
        {
        case Enum_GestureType.E_GestureV:
          return "N_S_04" ;
        case Enum_GestureType.E_GestureTriangle:
          return "N_S_09" ;
        default:
          return "N_S_01" ;
        }
      }
      switch(eType)
      {
      case Enum_GestureType.E_GestureV:
        return "N_S_X_04" ;
      case Enum_GestureType.E_GestureTriangle:
        return "N_S_X_08" ;
      default:
        return "N_S_X_01" ;
      }
    }
    public void RemoveGesture()
    {
      // Runs from the last child down because DestroyImmediate removes each child at once and
      // shifts the indices behind it.
      for(int i = transform.childCount - 1 ; i >= 0 ; i --)
        DestroyImmediate(transform.GetChild(i).gameObject) ;
    }
    public void AttachGesture()
    {      
      string strPrefabsName = GetPrefabsName(eGestureType,bBigPanel) ;
      Transform pre = ItemManager.GetItem(strPrefabsName,transform);
      pre.localPosition = Vector3.zero ;
      pre.localRotation = Quaternion.identity;
    }
    public void OnGestureOK()
    {
      RemoveGesture() ;
      theParent.OnGestureOK(this) ;
    }
  }
}
