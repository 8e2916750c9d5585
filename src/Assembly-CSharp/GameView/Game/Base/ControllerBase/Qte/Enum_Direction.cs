using UnityEngine;

public enum Enum_Direction    //QTE 箭头方向，Length 为个数
{
    Up = 0,
    Down,
    Length
}
