/*
 * Swipe and skill-step enums; SwipeDir's None is 6, so a default SwipeDir is Up.
 */
using UnityEngine;

public enum SwipeDir
{
    Up,
    Down,
    Left,
    Right,
    Attack,
    Tap,
    None
};

public enum Enum_SkillStep
{
    moveHori,
    wait,
    posture,
    moveVert
};
