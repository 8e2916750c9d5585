/*
 * Lists three sky choices, numbered 0 to 2; the same names in Enum_RenderSetting carry other
 * numbers.
 */
using UnityEngine;


public enum Enum_Sky
{
    CityCloudy = 0,
    VillageCloudy,
    CitySunny,
}
