/*
 * Keeps a cached leaderboard of up to 20 rows for the local player, fetched from the server
 * through Net and reshaped into RankDataClient rows with rank and icon index. The singleton's Init
 * loads the saved self row and starts a fetch. GetData either resubmits and refetches, when
 * HighMeter exceeds the last synced score tmpHightScore, or hands the cached list to the caller. A
 * successful response, and a failure that needs a locally built list, both go through RefreshData.
 * RefreshData expects the first entry to be a comma-separated header holding the player's rank and
 * a player total; it removes that header, merges in the player, sorts, ranks and saves the rows to
 * PlayerPrefs. PaiHangName supplies distinct random names for the locally built list.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

using GameRanking.Pack;

public class PaiHangMgr
{
    /// <summary>
    /// Upper bound on rows kept in _Data and the number of entries GenerateFakeData creates.
    /// </summary>
    const int paiHangNum = 20;

    private static PaiHangMgr ins = null;
    /// <summary>
    /// _Data is the ranked list passed to callbacks and _NetData the raw list last given to
    /// RefreshData. _self is the player's row: Init loads it from PlayerPrefs and each refresh
    /// replaces it.
    /// </summary>
    private List<RankDataClient> _Data = null;
    private List<RankData> _NetData = null;
    private RankDataClient _self = null;

    public int percentInTotalPlayer{ get; set; }
    public int selfPaiMing { get; set; }    // 我的总排行

    /// <summary>
    /// Success callback of the latest GetDataFromNet call. Init passes null, so the first fetch
    /// only fills the cache.
    /// </summary>
    private Action<object> CBProcessData = null;

    /// <summary>
    /// The first call creates the instance, and through Init immediately sends a rank request.
    /// </summary>
    public static PaiHangMgr Singleton()
    {
        if( ins == null )
        {
            ins = new PaiHangMgr();
            ins.Init();
        }
        return ins;
    }

    /// <summary>
    /// 获取排行榜数据
    /// 处理排行榜 处理数据
    /// </summary>
    public void GetData( Action<object> processFunc)
    {
        // Names in the cached rows are updated before either branch, so the cached path also shows
        // the current name.
        SetName();      // 先设置本地文件。

        // 必须满足是因为创建新数据  或 提交
        if (GodBLL.HighMeter > tmpHightScore)
        {
            netConnectPauseView.Singleton().show();
            save2Net();     
            GetDataFromNet(new Net.NetError(CB_NetError), processFunc );
        }
        else
        {
            // The cached path calls processFunc synchronously with _Data.
            processFunc(_Data);
        }        
    }

    /// <summary>
    /// 从网络上获取数据 ~ 如果没有数据则生成器
    /// </summary>
    public void GetDataFromNet(Net.NetError errorFunc, Action<object> successFunc)
    {
        DebugInfoStr.Singleton().AddDebugInfo("PaiHangMgr GetDataFromNet~~~");
        // This replaces any pending callback, so only the newest caller is notified.
        CBProcessData = successFunc;
        addErrorCallBack(errorFunc);

        List<object> param = Action1001.getParamLst();
        Net.Instance.Send((int)Func.GetRankData, CB_Success, param);
    }

    public bool paiMingUp { get; set; }
    /// <summary>
    /// High score recorded at the last successful refresh or generated list; -1 until either
    /// happens.
    /// </summary>
    private int tmpHightScore = -1;

    public bool hasSameName( string name )
    {
        RankDataClient data = _Data.Find( o => o.UserName == name );        
        return data == null ? false : true;
    }

    private void SetName()
    {
        string name = dradevan.Tools.ConstValue.strPlayerName;
        if (string.IsNullOrEmpty(name))
        {
            return;
        }

        // When the top row has a negative UserID, the saved user id (-1 if none) and the current
        // name are copied into _self and into that row.
        if (_Data.Count > 0 && _Data[0].UserID < 0)
        {   // 可能没有下载过排行版数据。 但玩家赋名了
            _self.UserID = PlayerPrefs.GetInt(Enum_PlayerPrefsKey.KeyUserID.ToString(), -1);
            _self.UserName = name;
            _Data[0].UserID = _self.UserID;
            _Data[0].UserName = _self.UserName;
        }

        // Rows carrying the player's id take the new name. Rows with a negative id and no name are
        // claimed as the player's.
        foreach (var v in _Data)
        {
            if (v.UserID == _self.UserID)
            {
                v.UserName = name;
            }
            if (v.UserID <0 && string.IsNullOrEmpty(v.UserName))
            {
                v.UserID = _self.UserID;
                v.UserName = _self.UserName;
            }
            
        }
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    private void Init()
    {
        _NetData = new List<RankData>();
        _Data = new List<RankDataClient>();
        tmpHightScore = -1;
        paiMingUp = false;
        // The saved self row uses the four-field format of RankData2String. An empty string yields
        // paiM -1, which RefreshData counts as a rank improvement.
        string str = PlayerPrefs.GetString( Enum_PlayerPrefsKey.KeyPaihangbang_Self.ToString(), string.Empty );
        _self = string2RankData(str);
        selfPaiMing = 0;

        // No success callback is passed, so this result only fills the cache.
        GetDataFromNet(new Net.NetError(CB_NetError), null);
    }

    /// <summary>
    /// 生成排行榜数据
    /// </summary>
    private void GenerateFakeData()
    {
        List<RankData> fakeData = new List<RankData>();
        PaiHangName name = new PaiHangName();
        name.Init();            // 只初始化一次 确保不会重复
        // Scores fall in 500..2999 above the current HighMeter, so every generated entry outranks
        // the player.
        for (int i = 0; i < paiHangNum; i++)
        {
            RankData d = new RankData();
            d.UserName = name.GetName();
            d.UserID = i + 1;
            d.Score = UnityEngine.Random.Range(500, 3000) + GodBLL.HighMeter;
            fakeData.Add(d);
        }
        fakeData.Sort((a, b) =>
        {
            int re = b.Score - a.Score;
            if (re == 0) re = 1;
            return re;
        });


        // 增加 ~~~~~~~~~~~~~~~~~
        RankData r = new RankData();
        // Prepends a header in the four-field form RefreshData parses: the top score, the seventh
        // score, and two random values in 1000..9999 that fill the total and rank fields.
        r.UserName = fakeData[0].Score + "," + fakeData[6].Score + "," + UnityEngine.Random.Range(1000, 10000) + "," + UnityEngine.Random.Range(1000, 10000);
        fakeData.Insert(0, r);
        // ~~~~~~~~~~~~~~~

        tmpHightScore = GodBLL.HighMeter;

        RefreshData(fakeData);
    }

    /// <summary>
    /// http 网络失败回调
    /// </summary>
    private void CB_NetError( Net.eNetError nType, int actionId , string strMsg)
    {
        // Net's error event is shared, so errors for other actions are ignored here.
        if (actionId != (int)Func.GetRankData)
        {
            return;
        }
        DebugInfoStr.Singleton().AddDebugInfo("PaiHangMgr CB_NetError~~~" + strMsg);
        removeErrorCallBack(new Net.NetError (CB_NetError));
        // With no score, or a score that rose since the last sync, a generated list replaces the
        // cache. Otherwise the existing list stays and paiMingUp is cleared.
        if( IsNeedCreateFakeData() )
        {
            GenerateFakeData();
        }
        else
        {
            paiMingUp = false;
        }

        // The callback still runs on failure, so the caller receives whichever list is cached.
        if (CBProcessData != null)
	        CBProcessData.Invoke(_Data);        
        netConnectPauseView.Singleton().hid();
    }

    /// <summary>
    /// 网络请求成功
    /// </summary>
    private void CB_Success(object responsePackage)
    {
        DebugInfoStr.Singleton().AddDebugInfo("PaiHangMgr CB_Success~~~");
        tmpHightScore = GodBLL.HighMeter;

        removeErrorCallBack(new Net.NetError (CB_NetError));
        // Any other response type returns early without refreshing or calling back.
        Response1001Pack re = responsePackage as Response1001Pack;
        if ( null == re)
        {
            return;
        } 
        
        RefreshData( re.Items);
        SetName();
        if( CBProcessData != null )
            CBProcessData.Invoke(_Data);
        netConnectPauseView.Singleton().hid();
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    private void RefreshData(List<RankData> res)
    {
        // An empty list keeps the previous data untouched.
        if (res.Count == 0)
        {
            return;
        }

        _NetData = res;

        _Data.Clear();      // 先清空数据

        // Header fields: index 2 is passed to save2Local as the player total, and index 3 is the
        // player's rank.
        string _paiming = _NetData[0].UserName;
        string[] tmpArr = _paiming.Split(',');
        int tmpMdx = int.Parse(tmpArr[0]);
        int tmpIndex = int.Parse(tmpArr[1]);
        int EquipScore = int.Parse(tmpArr[2]);
        int loctePaimig = int.Parse(tmpArr[3]);
        
        //-----------------------
        int tmp3 = loctePaimig < 0 ? ~loctePaimig:loctePaimig;
        tmp3++;

        // With no score the rank becomes int.MaxValue, which also keeps the player out of the
        // top-list insertion below.
        if (GodBLL.HighMeter <= 0)
        {   
            tmp3 = int.MaxValue;
        }

        // paiMingUp is true when no earlier rank was saved (paiM -1) or when the new rank is a
        // smaller number than the saved one.
        paiMingUp = _self.paiM < 0 ? true : tmp3 < _self.paiM;
        selfPaiMing = tmp3;
        //----------------------

        _NetData.RemoveAt(0);

        RankDataClient self = new RankDataClient();
        self.UserID = PlayerPrefs.GetInt(Enum_PlayerPrefsKey.KeyUserID.ToString(), -1);
        self.UserName = PlayerPrefs.GetString(Enum_PlayerPrefsKey.KeyPlayerName.ToString());
        self.paiM = tmp3;
        self.Score = GodBLL.HighMeter;

        // 添加自己进来 将自己的分数更新 // 得到服务器上的玩家auth


        RankData auth = _NetData.Find(o => o.UserID == self.UserID);
        if (auth != null)
        {
            auth.Score = self.Score;
        }



        // When the list is full, the rank is 20 or better and the player is not listed, the last
        // entry is replaced by the player. For example, 20 rows and rank 12 with no matching id
        // swap out row 20 before sorting.
        if ( ( _NetData.Count >= paiHangNum ) && tmp3 < (paiHangNum + 1) && (auth == null) )
        {
            // 如果不在前20 ~ 且大于当前最大， 则替代最后一名
            _NetData.RemoveAt(_NetData.Count - 1);
            _NetData.Add(new RankData() { UserID = self.UserID, UserName = self.UserName, Score = self.Score });
        }

        // Sorts highest score first, so rank is list position plus one.
        _NetData.Sort((a, b) =>
        {
            int re = b.Score - a.Score;
            if (re == 0) re = 1;
            return re;
        });
        int maxNum = paiHangNum;
        for (int i = 0; i < _NetData.Count; i++)
        {
            if (_Data.Count >= maxNum)
            {
                break;
            }

            RankDataClient data = new RankDataClient();
            RankData getData = _NetData[i];
            data.UserID = getData.UserID;
            data.UserName = getData.UserName;
            
            data.Score = getData.Score;
            data.paiM = i + 1;
            // Rows 0 to 2 get icon indexes 0 to 2; every later row gets 3.
            data.iconIdx = (i > 2 ? 3 : i);
            _Data.Add(data);
        }


        // Each later repeat of a name gets its index and "S" prefixed, unless that row has the
        // player's id. For example, a second "A" at index 5 becomes "5SA".
        for (int i = 0; i < _Data.Count; i++)
        {
            var one = _Data[i];
            for (int j = i + 1; j < _Data.Count; j++)
            {
                if (one.UserName == _Data[j].UserName && self.UserID != _Data[j].UserID)
                {
                    _Data[j].UserName = j + "S" + _Data[j].UserName;
                }
            }
        }

        // Saved before _self is replaced; the header's total field is passed as the player count.
        save2Local(self, self.paiM, EquipScore);

        _self = self;
        // 记录当前排名
        GodBLL.iMingCi = _self.paiM;
    }

    #region 数据保存
    /// <summary>
    /// 保存数据到网络
    /// </summary>
    private void save2Net()
    {
        // Submits only when the player has a name and a saved user id. The error handler is
        // registered just before sending.
        if( string.IsNullOrEmpty(dradevan.Tools.ConstValue.strPlayerName) )
        {
            return;
        }
        if( !PlayerPrefs.HasKey(Enum_PlayerPrefsKey.KeyUserID.ToString()))
        {
            return;
        }

        addErrorCallBack(new Net.NetError(RankAddNetError));    // 增加失败时回调
        List<object> param = Action1000.getParamLst();

        Net.Instance.Send((int)Func.AddRankData, new Action<object>(save2NetSuccess), param);
    }

    /// <summary>
    /// 保存数据到本地
    /// 数据出现排序。 所以 玩家自身最先
    /// </summary>
    private void save2Local(RankDataClient selfData, int selfPaiMing, int totalPlayer)
    {
        if( GodBLL.HighMeter <= 0 )
        {
            return;// 玩家没有分数~ 保存毫无意义
        }
        // Percentage of players ranked below, at least 1. Rank 250 of 1000 gives 75. Rank 5 of
        // 1000 gives 100 - 0 = 100, which the next step lowers to 99 because the player is not
        // first.
        percentInTotalPlayer = Mathf.Max( 1,100 - (int)( selfPaiMing * 100.0f/ totalPlayer ));    // 计算百分比~
        if( percentInTotalPlayer == 100 && selfData.paiM != 1)
        {
            percentInTotalPlayer --;
        }
        PlayerPrefs.SetInt(Enum_PlayerPrefsKey.keyPerscentInTotal.ToString(), percentInTotalPlayer);

        PlayerPrefs.SetString( Enum_PlayerPrefsKey.KeyPaihangbang_Self.ToString(),RankData2String(selfData));
        // Rows are stored one per key, with KeyPaihangbang_1 holding the first.
        for (int i = 0; i < _Data.Count; i++)
        {
            string tmp = "KeyPaihangbang_" + ( i + 1 );
            PlayerPrefs.SetString(tmp, RankData2String( _Data[i]) );
        }
        PlayerPrefs.Save();
    }

    private bool hasPlayEndless()
    {
        return true;
    }

    #endregion


    /// <summary>
    /// 增加网络回调
    /// </summary>
    /// <param name="func"></param>
    public void addErrorCallBack(Net.NetError func)
    {
        // NetErrorCallback is a multicast delegate. Removing with a new delegate instance works
        // because delegate equality compares target and method.
        Net.Instance.NetErrorCallback += func;
    }

    /// <summary>
    /// 移除网络回调
    /// </summary>
    /// <param name="func"></param>
    public void removeErrorCallBack(Net.NetError func)
    {
        Net.Instance.NetErrorCallback -= func;
    }

    private void save2NetSuccess( object obj )
    {
        removeErrorCallBack(new Net.NetError(RankAddNetError));
    }

    /// <summary>
    /// add 方法 请求错误
    /// </summary>
    private void RankAddNetError(Net.eNetError nType, int actionId, string strMsg )
    {
        if (actionId != (int)Func.AddRankData)
        {
            return;
        }
        removeErrorCallBack(new Net.NetError(RankAddNetError));
        NetErrorHandler.getSingleton().saveNetError(NetErrorHandler.NetErrorType.NetErrorType_SendPaiHangFailed);
    }

    /// <summary>
    /// True when there is no score yet or the score rose since the last sync; the error path uses
    /// this to decide whether to build a local list.
    /// </summary>
    public bool IsNeedCreateFakeData()
    {
        if( GodBLL.HighMeter <= 0 )
        {
            return true;
        }
        else if( GodBLL.HighMeter > tmpHightScore )
        {
            return true;
        }
        return false;
    }

    public class RankDataClient
    {
        public string UserName { get; set; }

        public int Score { get; set; }

        public int paiM { get; set; }

        public int iconIdx { get; set; }

        public int UserID { get; set; }
    }

    #region 数据解析
    /// <summary>
    /// Parses the four-field form written by RankData2String. Any other field count returns
    /// defaults: empty name, score 0, paiM -1, icon 3.
    /// </summary>
    private RankDataClient string2RankData(string str)
    {
        string[] tmpDatas = str.Split(',');
        RankDataClient data = new RankDataClient();
        data.UserName = string.Empty;
        data.Score = 0;
        data.iconIdx = 3;
        data.paiM = -1;
        if (tmpDatas.Length == 4)
        {
            data.UserName = tmpDatas[0];
            data.Score = int.Parse(tmpDatas[1]);
            data.paiM = int.Parse(tmpDatas[2]);
            data.iconIdx = int.Parse(tmpDatas[3]);
        }
        return data;
    }

    private string RankData2String(RankDataClient d)
    {
        string str = d.UserName + "," + d.Score + "," + d.paiM + "," + d.iconIdx;
        return str;
    }
    #endregion
}

public class PaiHangName
{
    /// <summary>
    /// Marks names already handed out since Init; indexed like strPlayerName.
    /// </summary>
    public bool []bSelected = null;//布尔型数组去重复名字
    #region 玩家名字
    public string[] strPlayerName = {"SPED米","Np猫眼","Doren雪","追风","RMB双舞","小宝","步风云","LOT夜枫","De胖子","Fun碎紫","噬U夜",
                                        "凌迟","yang颖o","雨之吻","唐朝熊猫","飞雪","弥纳娜亚","Doreen","圣帝蓝毒","灵U法师","唐朝S","Sexy",
                                     "AT肆虐","炽火晴天","灵US姬","永毅叶红","En孤傲","Dor星辰","SPD豆豆","阿尔卡多","Do初雪","狂狂","楼罗",
                                     "Dor佲","团子","舞小俊","樂容容","情e依依","S媚D","随心狂","琪琪GL","炽火眼泪","SPE圣诞","踏雪随风",
                                     "十字军","冰净","Rank碎月","Fun约瑟","决战坏ki","天下","虎妹K","Sa月II","熙诺","表哥","CY红月","寨根",
                                     "炽黑炭","众男爵","吉安娜","hhke","OKJ","小猫崽子","完美z","灵U舞动","疾风","adw","战士","葬礼","飞机射箭",
                                     "眯雷睨亚","九州残疯","众MJ","冰羽龙","文森特","哈了哈","U无风","芝麻乃","火王","LO月夜","小猪OP","鬼冢刃",
                                     "蓝颜祸水","白梅","蔚蓝凰琊","YS刀Y","军ren","风中舞","DG战歌","唐朝新星","决战凡猪","左手皇牌","DG零七","tgnds",
                                     "灵U潇牛","通无影","COLAN","暗颖","AYUKIMI","名字够帅","Den狂风","泛海心","挂挂","glas嘉嘉","星之翼","D帝零五",
                                     "若之尘","战烈焰","众阿龙","梦子佩","帝国火烈","Dn啊飞","天籁De","Ko绝杀","希伊斯","天使烧香","众子夜","小白",
                                     "opyb","大能猫","目舜","打老虎","baodaw","ci暴风雪","Np炫耀","Yaakov","LOT萧宣","艾丫丫","九州少辉","狂贼X",
                                     "lost曦曜","鲁鲁修","喜悦","炽火死命","大力士","天阙天使","TEEM","灵U米米","許仙","门徒","天心","jkjkjk","asasa",
                                     "右手佛陀","冰焱","asdfg","蝶舞淡啦","DK殇","深蓝伯爵","子弹","风过无痕","DH瞬间","asasas","苹果","Loc泪印",
                                     "天V绝恋","胖哥哥","FYHN","dsaxz","mjhui","靡靡WO","更健康","嫣雨尘絮","钉子户","筱唧","SPED小","布衣",
                                     "生命光辉","飘荡KI","守护KOK","黑小猪","蔚蓝Da","幻月爱娜","拉拉密","宝丫","AT琉萤","oafhe","麦克斯",
                                     "xhte","njkm","rtop","伴我同行","STONE","九州化身","DOD奔奔","永恒霸刀","偑褚","珈蓝孤寂","樱桃","悠久之翼","影子",
                                     "颓废kok","唐朝寻卡","yhnkol","仙度俪娜","DoD流胭","DG清凨","LOVE科","天阙幻境","吞吞王","沐风"};
    #endregion
    private int iSize = -1;

    public void Init()
    {
        iSize = strPlayerName.Length;
        bSelected = new bool[iSize];
    }

    public string GetName()
    {
        return strPlayerName[GetNewName()];//每次返回一个新的名字
    }

    public int GetNewName()
    {
        // The start index is random in 1..iSize-1. If that name is taken, the search steps down
        // when the index is in the upper half and up otherwise, skipping taken names and the
        // player's own name.
        int m = UnityEngine.Random.Range(1, iSize);//随机的的首选名字
        if (bSelected[m])//判断该名字是否重复
        {
            if (m > iSize / 2)
            {
                m--;
                while (bSelected[m] || strPlayerName[m] == dradevan.Tools.ConstValue.strPlayerName)
                {
                    m--;
                }
            }
            else
            {
                m++;
                while (bSelected[m] || strPlayerName[m] == dradevan.Tools.ConstValue.strPlayerName)
                {
                    m++;
                }
            }
        }
        // Claiming the index here keeps later calls from returning the same name.
        bSelected[m] = true;
        return m;
    }
}
