/*
 * Two view modes, Base (0, the default) and HuanJing (1).
 */
using UnityEngine;

public enum Enum_ViewModel
{
    Base = 0,
    HuanJing
}
