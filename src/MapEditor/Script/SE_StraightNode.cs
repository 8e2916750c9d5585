/*
 * Turns the two inspector flags into one move request and clears both, so each setting fires once.
 * If both are set, moveUp wins.
 */
using UnityEngine;

public class SE_StraightNode : MonoBehaviour {

    public bool moveUp = false;
    public bool moveDown = false;
    public delegate void Move(bool moveUp,SE_StraightNode node);
    public Move OnMove;

	// Use this for initialization
	void Start () {
	
	}
	
    // Update is called once per frame
	void Update () {
        if (moveUp || moveDown)
        {
            if (OnMove != null)
            {
                OnMove(moveUp, this);
            }

            moveUp = false;
            moveDown = false;
        }
	}

    public int GetIndex()
    {
        // The index comes from the three-digit name that the group assigns.
        return int.Parse(this.transform.name);
    }
}
