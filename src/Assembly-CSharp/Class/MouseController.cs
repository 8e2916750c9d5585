/*
 * Touch or mouse phases; None is last (4), so default(MouseTouchPhase) is Began, not None.
 */
using UnityEngine;

public enum MouseTouchPhase { Began, Moved, Ended, Canceled, None };
