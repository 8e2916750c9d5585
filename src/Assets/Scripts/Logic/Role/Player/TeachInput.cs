using UnityEngine;

/// <summary>
/// 教学模式的输入：游戏停在教学点等待玩家（PlayerManager.waitForInput），
/// 只有做出教学要求的动作 AimAction 才执行并算教学成功。
/// </summary>
public class TeachInput : MonoBehaviour
{
    public Enum_PlayerAction AimAction;

    /// <summary>
    /// Kept across frames so the Ended frame measures from this touch's Began position.
    /// </summary>
    Vector2 vecBegan;

    void Update()
    {
        PlayerManager player = PlayerManager.ins;
        if (player == null || !player.waitForInput)
            return;

        SwipeDir dir = SwipeDir.None;
        if (Input.touchCount > 0)
        {
            Touch touch = Input.touches[0];
            if (touch.phase == TouchPhase.Began)
            {
                vecBegan = touch.position;
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                Vector2 vec = touch.position - vecBegan;
                // Movement above iPixel_Click on either axis counts as a swipe; smaller moves are
                // taps and give no direction.
                if (Mathf.Abs(vec.x) > player.iPixel_Click || Mathf.Abs(vec.y) > player.iPixel_Click)
                {
                    // Ties go vertical: a (50, 50) swipe reads as Up.
                    if (Mathf.Abs(vec.y) >= Mathf.Abs(vec.x))
                        dir = vec.y > 0 ? SwipeDir.Up : SwipeDir.Down;
                    else
                        dir = vec.x > 0 ? SwipeDir.Right : SwipeDir.Left;
                }
            }
        }

        // A swipe other than the one AimAction asks for does nothing, so the game keeps waiting.
        switch (AimAction)
        {
            case Enum_PlayerAction.Jump:
                if (dir == SwipeDir.Up) Success(player.CommandUp);
                break;
            case Enum_PlayerAction.Slide:
                if (dir == SwipeDir.Down) Success(player.CommandDown);
                break;
            case Enum_PlayerAction.MoveLeft:
                if (dir == SwipeDir.Left) Success(player.CommandLeft);
                break;
            case Enum_PlayerAction.MoveRight:
                if (dir == SwipeDir.Right) Success(player.CommandRight);
                break;
        }
    }

    void Success(PlayerManager.CommandFunc cmd)
    {
        PlayerManager.ins.AddCommand(cmd);
        PlayerManager.ins.TeachSuccess();
    }
}
