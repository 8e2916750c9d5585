/*
 * Holds one row of a short leaderboard and orders rows by best distance through IComparable.
 */
using UnityEngine;


/// <summary>
/// 排行榜十名 排序类
/// </summary>
public class MiniPaiHangLine : System.IComparable
{
    public int iIndexName;
    public string strName;
    public int iPaihangID;
    public int iMeterBest;

    public bool isMe;
    public int iMyOrder;


    public MiniPaiHangLine()
    {
    }

    public MiniPaiHangLine(int iIndexName_, int iMeterBest_)
    {
        iIndexName = iIndexName_;
        iMeterBest = iMeterBest_;
    }

    /// <summary>
    /// Returns the difference of iMeterBest, so sorting puts smaller distances first; 300 against
    /// 500 gives -200.
    /// </summary>
    public int CompareTo(object obj)
    {
        try
        {
            MiniPaiHangLine line2 = obj as MiniPaiHangLine;
            return (this.iMeterBest - line2.iMeterBest);
        }
        catch (System.Exception exception)
        {
            throw new System.Exception(exception.Message);
        }
    }

    /// <summary>
    /// Reads only field 1 of the comma-separated row, the score position used by RankData2String.
    /// </summary>
    public void Init(string strData, bool isMe_)
    {
        isMe = isMe_;

        string[] str = strData.Split(',');
        iMeterBest = int.Parse( str[1]);
    }

}
