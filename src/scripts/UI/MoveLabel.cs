/*
 * Shows a signed number as an up or down marker plus digit sprites, then moves the label up 200
 * units over 0.8 seconds and hides it when the move ends.
 */
using UnityEngine;

public class MoveLabel_CS : MonoBehaviour
{
    public UILabel label;
    public GameObject obj_add;
    public GameObject obj_low;

    public NumToSprite_CS numToSprite_CS;

    void Start()
    {
    }

    public void MoveLabel_start(int num)
    {
        // Zero counts as a decrease and shows the down marker. Negative values are flipped so only
        // the magnitude is drawn.
        if (num > 0 )
        {
            obj_add.SetActive(true);
            obj_low.SetActive(false);
            
        }
        else
        {
            obj_add.SetActive(false);
            obj_low.SetActive(true);
            num = -num;
        }

        numToSprite_CS.SetNum_NormalOrder(num, NumToSprite_CS.Enum_NumNameType._s);

        transform.localPosition = new Vector3(0f, 0f, 0f);
        iTween_Move.Method_EndCall3(new Vector3(0f, 200f, 0f), 0.8f, gameObject, gameObject, "EndCall");
    }



    private void EndCall()
    {
        gameObject.SetActive(false);
    }
}
