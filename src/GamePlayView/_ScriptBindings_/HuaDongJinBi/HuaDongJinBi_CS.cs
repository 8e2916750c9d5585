/*
 * Swipe-for-coins overlay with a three-second sprite countdown while screen touch is on; every
 * tenth drag event sprays three coin items from preset left or right points. The static
 * OnPlayerDead must run before any drag, because it computes those points from the player's pose.
 * On the first showing a tutorial slides the panel in before the countdown starts. At zero, touch
 * is turned off, the endless or normal fail screen is spawned and the overlay destroys itself.
 */
using UnityEngine;
using System.Collections;
using dradevan.Tools;
using dradevan.Item;

public class HuaDongJinBi_CS : MonoBehaviour 
{
	public GameObject objArea;
	public UISprite spriteArea;
	public BoxCollider boxArea;
	int iTime;
	public NumToSprite_CS numToSprite_CS;
    int iDragCount;

    public GameObject objDaoJiShi;
    public GameObject objHand;
    public GameObject objOffset;
    void Start()
    {
        iTime = 3;
        numToSprite_CS.isGrid = false;
        numToSprite_CS.SetNum_NormalOrder(iTime, NumToSprite_CS.Enum_NumNameType._s);
        // Sizes the collider to the screen so that drags anywhere reach it.
        boxArea.size = new Vector3(Screen.width, Screen.height, 0);
        string key_teachHuaDong = Enum_PlayerPrefsKey.KeyTeachHuaDongJinBi.ToString();
        // The key is written at once so the tutorial plays only once; the countdown, hand and
        // offset objects stay hidden until the tutorial finishes.
        if (!PlayerPrefs.HasKey(key_teachHuaDong))
        {
            PlayerPrefs.SetInt(key_teachHuaDong, 1);
            objDaoJiShi.SetActive(false);
            objHand.SetActive(false);
            objOffset.SetActive(false);
            StartCoroutine(TeachStep1());   
        }
        else
        {
            // Turns on touch and shows the current and next road's WuDi ground before the
            // countdown, the same steps TeachStep2 takes after the tutorial.
            ConstValue.isScreenTouch = true;
            PlayerManager.ins.currentRoadNode.ShowHideWuDiGround(true);
            PlayerManager.ins.currentRoadNode.ShowNextRoadWuDiGround();
            StartCoroutine(DelayTime());
        }
    }
    /// <summary>
    /// Each run waits 1 s, lowers and redraws the count, and starts itself again until zero: 3, 2,
    /// 1, 0 over three seconds.
    /// </summary>
    IEnumerator DelayTime()
    {
        yield return new WaitForSeconds(1f);
        iTime--;
        if (iTime <= 0)
        {
            iTime = 0;
        }
        numToSprite_CS.SetNum_NormalOrder(iTime, NumToSprite_CS.Enum_NumNameType._s);
        if (iTime == 0)
        {
            ConstValue.isScreenTouch = false;
            StopTime();
        }
        else
        {
            StartCoroutine(DelayTime());
        }
    }
    void StopTime()
    {
        StopCoroutine("DelayTime");
        // Picks the fail screen from ConstValue.isEndless, then destroys this overlay immediately.
        if (ConstValue.isEndless)
        {
            var tf = ConstTools.NewPrefab(Enum_PrefabName.GameFailUiRoot_Endless_33.ToString(), Enum_PrefabType.UI, Enum_PrefabType.UI.ToString());
        }
        else
        {
            var tf = ConstTools.NewPrefab(Enum_PrefabName.GameFailUiRoot_33.ToString(), Enum_PrefabType.UI, Enum_PrefabType.UI.ToString());
        }
        
        if (gameObject != null)
        {
            DestroyImmediate(gameObject);
        }
    }

    /// <summary>
    /// Static spawn points shared by all instances and filled by OnPlayerDead: three rows, each
    /// with a left and a right point.
    /// </summary>
    static Vector3 posLeftBaseMoney = new Vector3();
    static Vector3 posRightBaseMoney = new Vector3();
    static Vector3 posLeftBaseMoney2 = new Vector3();
    static Vector3 posRightBaseMoney2 = new Vector3();
    static Vector3 posLeftBaseMoney3 = new Vector3();
    static Vector3 posRightBaseMoney3 = new Vector3();
    static float fBorder = 6f;
    public static void OnPlayerDead()
    {
        var posRole = PlayerManager.ins.posRoleInMiddle;
        // Zeroing y measures the row heights from ground level instead of the role's height.
        posRole.y = 0f;
        Transform fly = PlayerManager.ins.transform;
        // Row 1 is 5 ahead of the player and 6 up, row 2 is 5.5 ahead and 2 up, and row 3 is 6
        // ahead and 4 up. Each row's two points lie 6 units to either side.
        Vector3 basePos = posRole + 5f * fly.forward + 6f * fly.up;
        posLeftBaseMoney = basePos - fBorder * fly.right;
        posRightBaseMoney = basePos + fBorder * fly.right;
        basePos = basePos + 0.5f * fly.forward - 4f * fly.up;
        posLeftBaseMoney2 = basePos - fBorder * fly.right;
        posRightBaseMoney2 = basePos + fBorder * fly.right;
        basePos = basePos + 0.5f * fly.forward + 2 * fly.up;
        posLeftBaseMoney3 = basePos - fBorder * fly.right;
        posRightBaseMoney3 = basePos + fBorder * fly.right;
    }
    public void Drag()
    {
        iDragCount++;
        // Only drag events 1, 11, 21 and so on spawn coins, so continuous dragging gives one burst
        // per ten events.
        if (iDragCount % 10 != 1)
        {
            return;
        }
        Transform fly = PlayerManager.ins.transform;
        ItemNode item = ItemManager.CreateSingleItem("Item_Money_EnemyBurst");
        item.transform.rotation = transform.rotation;
        item.transform.GetComponent<Money_EnemyBurst>().enabled = true;
        ItemNode item2 = ItemManager.CreateSingleItem("Item_Money_EnemyBurst");
        item2.transform.rotation = transform.rotation;
        item2.transform.GetComponent<Money_EnemyBurst>().enabled = true;
        ItemNode item3 = ItemManager.CreateSingleItem("Item_Money_EnemyBurst");
        item3.transform.rotation = transform.rotation;
        item3.transform.GetComponent<Money_EnemyBurst>().enabled = true;
        // The int Random.Range excludes its max, so the pushes are 110–180, 90–150 and 70–120.
        int iRandomStrength = Random.Range(110, 181);
        int iRandomStrength2 = Random.Range(90, 151);
        int iRandomStrength3 = Random.Range(70, 121);
        // In water the coins always start on the left; otherwise a coin flip picks the side. Each
        // push points toward the opposite side.
        if ((PlayerManager.ins.GetCameraNormalType() == Enum_NormalCameraState.fallInWater)
            || Random.Range(0, 2) == 0)
        {
            item.transform.position = posLeftBaseMoney;
            item.transform.rigidbody.AddForce(fly.right * iRandomStrength);
            item2.transform.position = posLeftBaseMoney2;
            item2.transform.rigidbody.AddForce(fly.right * iRandomStrength2);
            item3.transform.position = posLeftBaseMoney3;
            item3.transform.rigidbody.AddForce(fly.right * iRandomStrength3);
        }
        else
        {
            item.transform.position = posRightBaseMoney;
            item.transform.rigidbody.AddForce(-fly.right * iRandomStrength);
            item2.transform.position = posRightBaseMoney2;
            item2.transform.rigidbody.AddForce(-fly.right * iRandomStrength2);
            item3.transform.position = posRightBaseMoney3;
            item3.transform.rigidbody.AddForce(-fly.right * iRandomStrength3);
        }
    }
    /// <summary>
    /// After 1.5 s, puts the offset panel 355 units above its rest position and tweens it back over
    /// 0.5 s, naming TeachStep2 as the end callback on this object.
    /// </summary>
    IEnumerator TeachStep1()
    {
        yield return new WaitForSeconds(1.5f);
        objOffset.SetActive(true);
        Vector3 posOld = objOffset.transform.localPosition;
        Vector3 posStartMove = posOld + new Vector3(0, 355f, 0);
        objOffset.transform.localPosition = posStartMove;
        iTween_Move.Method_EndCall3(posOld, 0.5f, objOffset, gameObject, "TeachStep2");
    }
    void TeachStep2()
    {
        objHand.SetActive(true);
        objDaoJiShi.SetActive(true);
        ConstValue.isScreenTouch = true;
        PlayerManager.ins.currentRoadNode.ShowHideWuDiGround(true);
        PlayerManager.ins.currentRoadNode.ShowNextRoadWuDiGround();
        StartCoroutine(DelayTime());
    }
}
