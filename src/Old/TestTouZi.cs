/*
 * Throws a reward die. StartThrow pushes the body with force and plays the "Rotate" animation, and
 * the first collision after that sets isPlaySound. SetJiangLi turns the die so that a fixed face
 * matches the reward type, then gives the parent a random yaw.
 */
using UnityEngine;

public class TestTouZi : MonoBehaviour
{
    public Transform transRotateObject;
    public Transform transParentObject;
    Vector3[] arrRotation;
    Enum_JiangLiType type;
    public enum Enum_JiangLiType
    {
        JinBiDai, JinBiXiang, ItemNuQi, ItemRevive, ItemEnergy, ItemHp
    }
    public Animator animator;
    public bool isPlaySound;

	public Vector3 force = new Vector3(0f, 300f, 0f);
	public int rangeZ = 30;
	public int rangeX = 10;

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	}
    public void StartThrow()
    {
		rigidbody.AddForce(force);

        if(animator != null)
        {
            animator.Play("Rotate");
        }
        // Cleared on each throw so that OnCollisionEnter sets it again on the first contact only.
        isPlaySound = false;
    }
    void OnCollisionEnter()
    {
        if (!isPlaySound)
        {
            isPlaySound = true;
        }
    }
    public void SetJiangLi(Enum_JiangLiType type)
    {
        if (transRotateObject == null || transParentObject == null)
        {
            return;
        }
        // One entry per Enum_JiangLiType value in declaration order, so the cast indexes it; for
        // example, ItemRevive (3) gives (0, -180, -90).
        arrRotation = new Vector3[6];
        arrRotation[0] = new Vector3(0, 180, 0);
        arrRotation[1] = new Vector3(0, 0, 90);
        arrRotation[2] = new Vector3(-90, -180, -90);
        arrRotation[3] = new Vector3(0, -180, -90);
        arrRotation[4] = new Vector3(90, -90, 0);
        arrRotation[5] = new Vector3(-180, 180, 0);

        transParentObject.localEulerAngles = Vector3.zero;

        transRotateObject.eulerAngles = arrRotation[(int)type];

        int y = dradevan.Tools.ConstTools.RandomInRange(0, 180);
        transParentObject.localEulerAngles = new Vector3(0, y, 0);

        this.type = type;
    }
}
