/*
 * Describes one item-drop rule for a stretch of road. The rule is read from a binary stream and is
 * then asked, at each drop chance, whether to yield an item. It flags itself with isDele when it
 * runs out of drops, has no source or item enabled, or the player passes its end meter. After
 * that, GetDropItem returns None. The item is picked by cutting the second roll into equal slices,
 * one for each enabled entry in arrIsDropItem.
 */
using UnityEngine;
using System.IO;
using dradevan.Item;
using dradevan.Tools;

namespace dradevan.Road { 
public class RoadDropInfo  {

    public int iStartMeter = 0;
    public int iEndMeter = 0;
    public int iDropTotalNum = 0;
    public int iDropPercent = 0;
    /// <summary>
    /// These flags are indexed by (int)Enum_DropFrom, and each comes from one character of a stream
    /// string, where '1' means true.
    /// </summary>
    public bool[] arrDropFrom = null;
    public bool[] arrIsDropItem = null;
    public bool isDele = false;


    /// <summary>
    /// This is the width of each enabled item's slice; for example, 3 enabled items give 100 / 3 =
    /// 33.
    /// </summary>
    private int iPerItemPercent = 0;  

    /// <summary>
    /// 掉落总量如果为0则销毁
    /// </summary>
    private int dropTotalNum {
        get { return iDropTotalNum; }
        // Because the decrement in GetDropItem goes through this setter, the rule flags itself
        // once its last drop is used.
        set {
            iDropTotalNum = value;
            if (iDropTotalNum <= 0)
            {
                isDele = true;

            }
        }
    }


    /// <summary>
    /// 一次性做检测.根据不同的状态做运算
    /// </summary>
    private void CheckDeleteState(float playerMeter) { 
    
        if(isDele){
            return;
        }
        if (iDropTotalNum <= 0) {
            isDele = true;
            return; 
        }

        if (playerMeter > iEndMeter) {

            isDele = true;
            return;
        }

    }


    /// <summary>
    /// 指定要在什么状态下才需要触发
    /// </summary>
    public Enum_ItemID GetDropItem(float itemMeter,float playerMeter, Enum_DropFrom dropFrom) {
        CheckDeleteState(playerMeter);
        if (isDele) {
            return Enum_ItemID.None;
        }


         if (itemMeter < iStartMeter || itemMeter > iEndMeter) {

            return Enum_ItemID.None;
        }

         int iIndex = (int)dropFrom;
         if (!arrDropFrom[iIndex])
         {
             return Enum_ItemID.None;
         }

         int result = ConstTools.RandomInRange(0,100);
         // A roll greater than iDropPercent means there is no drop this time.
         if (result > iDropPercent) {
             return Enum_ItemID.None;
         }


         int iItemPercent = iPerItemPercent;
         result = ConstTools.RandomInRange(0, 100);
         // Example with 3 enabled items and a slice of 33: a roll of 50 fails the first threshold
         // of 33, raises it to 66, and picks the second enabled item. Disabled entries do not move
         // the threshold.
         for (int i = 0; i < arrIsDropItem.Length; i++) {
             if (arrIsDropItem[i]) {
                 if (result <= iItemPercent)
                 {
                     dropTotalNum--;
                     // Entry i maps to ConstValue.arrDropItems[i], so arrIsDropItem follows that
                     // array's order.
                     return ConstValue.arrDropItems[i];
                 }
                 else {
                     iItemPercent += iPerItemPercent;
                 }
                    
             }
         }

        return Enum_ItemID.None;

    }

    private void SetArrayValue(string result, ref bool[] array) {
        char[] arr = result.ToCharArray();
        int iLen = arr.Length;
        array = new bool[iLen];
        for (int i = 0; i < iLen; i++){
            array[i] = arr[i].Equals('1');
        }
    }


    private bool IsSelected(bool[] array) {
        for (int i = 0; i < array.Length; i++) {
            if (array[i]) {
                return true;
            }
        }
        return false;
     }

    public void Parse(BinaryReader r) { 
        iStartMeter = r.ReadInt16();
        iEndMeter = r.ReadInt16();
        // The count and the percent are single bytes, so each ranges from 0 to 255.
        iDropTotalNum = r.ReadByte();
        iDropPercent = r.ReadByte();
        string result = r.ReadString();

        SetArrayValue(result, ref arrDropFrom);
        result = r.ReadString();
        SetArrayValue(result, ref arrIsDropItem);

        if (iDropTotalNum <= 0 || iDropPercent == 0) {
            isDele = true;
        }

        bool isSetDrop = IsSelected(arrDropFrom);
        bool issetItem = IsSelected(arrIsDropItem);
        if (!isSetDrop || !issetItem) {
            isDele = true;
        }

        if (!isDele) {
            int iItemNum = 0;
            for (int i = 0; i < arrIsDropItem.Length; i++) {
                if (arrIsDropItem[i]) {
                    iItemNum++;
                }
            }
            // iItemNum is at least 1 here, because the rule is only kept when some item flag is
            // set.
            iPerItemPercent = 100 / iItemNum;
        }

    }


}
}
