/*
 * Declares ItemEnum, a class with only an empty constructor.
 */
using UnityEngine;

namespace dradevan.Item
{
  public class ItemEnum
  {
    public ItemEnum ()
    {
    }
  }
}
