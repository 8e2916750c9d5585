/*
 * Holds the event nodes bound to a track object and runs them. SetEvent replaces listEvent with
 * nodes looked up by iIndex in a shared list. RunEvent then calls DoAction on each node whose
 * CheckCondition passes, and passes every action the same counter by reference. RunEvent does
 * nothing unless GameMainBLL.viewModel is Base.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using dradevan.Event;

namespace dradevan.Item
{
  /// <summary>
  /// 轨道物件的事件可执行组件
  /// </summary>
  public class ItemEvent : MonoBehaviour
  {
    #region 数据
    /// <summary>
    /// 事件节点列表
    /// </summary>
    public List<EventNode> listEvent = new List<EventNode> ();
    #endregion

    public ItemEvent ()
    {
    }
    void Start ()
    {
    }

    #region 执行事件
    /// <summary>
    /// 执行事件
    /// </summary>
    public void RunEvent(ref int num)
    {
      if (GameMainBLL.viewModel != Enum_ViewModel.Base) {
        return;
      }

      EventNode even = null;
      for (int i = 0; i < this.listEvent.Count; i++) {
        even = this.listEvent[i];
        if (even.CheckCondition()) {
          even.DoAction(ref num, this.gameObject);
        }
      }
    }
    #endregion
    #region 数据初始化
    /// <summary>
    /// 注入事件解析器
    /// </summary>
    /// <param name="eventIndex">Event index.</param>
    public void SetEvent(short[] eventIndex, List<EventNode> list)
    {
      this.listEvent.Clear ();
      EventNode ent = null;
      for (int i = 0; i < eventIndex.Length; i++) {
        // An index with no matching iIndex is skipped. A repeated index adds the same node twice,
        // so its action runs twice.
        ent = list.FirstOrDefault (n => n.iIndex == eventIndex [i]);
        if (ent != null) {
          this.listEvent.Add (ent);
        }
      }
    }
    #endregion
  }
}
