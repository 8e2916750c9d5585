/*
 * Loads the data tables through Read123.ReadBTB and sorts each row into lists on
 * GodBLL.publicData. Read_All passes each table name with SetData as the callback. Every row is
 * trimmed by GetRow and then parsed according to the table type. Activity rows also call
 * GodBLL.ins.OpenActive, so GodBLL.InitStart must already have created publicData and
 * Active_Data_Static.ins.
 */
using System;
using System.Collections.Generic;

//读取 StreamingAssets/Xml 下的.btb表，填入 PublicData 的各个列表
public class Read_Data_33
{
	//表名(=文件名)
	public enum Enum_ReadType
	{
		DaoJu,              //道具 礼包
		StageStar,          //关卡奖励
		MissionOther,       //关卡特殊任务
		MissionMain,        //主线任务
		Active,             //活动
		Active_ZhuanPan,    //转盘
		Weapon,             //装备 (武器 护甲 鞋子)
		RiChang,            //日常任务 (MissionData读)
		ChengJiu,           //成就 (MissionData读)
	}

	//礼包的道具ID(道具表 itemId)
	public enum Enum_ID_LiBao
	{
		None = 0,
		冲关大礼包 = 30001,
		复活大礼包 = 30002,
		挑战大礼包 = 30003,
		体验礼包 = 30004,
		新手兑换礼包 = 30010,
		/// <summary>
		/// Entries after 新手兑换礼包 take consecutive values 30011, 30012 and so on. Inserting or
		/// reordering an entry changes every ID after it.
		/// </summary>
		安徽台独家礼包,
		独家预约礼包_360,
		补偿礼包A,
		补偿礼包B,
		补偿礼包C,
		补偿礼包D,
		补偿礼包E,
		超值礼包_360,
		超值礼包,
		土豪礼包,
		特权礼包,
		爽快礼包,
		快感礼包,
		新手礼包_360,
		独家礼包_360,
		儿童节礼包,
		端午节礼包,
		开局礼包,
		缤纷礼包,
		夏日礼包,
		开心礼包,
		欢乐礼包,
		欢享礼包,
		极速礼包,
		冲刺礼包,
		狂飙礼包,
	}

	public static void Read_All()
	{
		// The loop stops before RiChang, so RiChang and ChengJiu are not read here. The enum order
		// decides which tables are included.
		for (Enum_ReadType type = Enum_ReadType.DaoJu; type < Enum_ReadType.RiChang; type++)
		{
			Read123.ReadBTB(type.ToString(), SetData, type);
		}
	}

	private static void SetData(string[,] data, Enum_ReadType type)
	{
		PublicData pd = GodBLL.publicData;
		for (int i = 0; i < data.GetLength(0); i++)
		{
			string[] row = GetRow(data, i);
			switch (type)
			{
				case Enum_ReadType.DaoJu:
					DaoJu_Node_33 node = NewDaoJu(row);
					pd.list_DaoJu_EachOf.Add(node);
					// Every item row goes into list_DaoJu_EachOf. Types 0 to 3 are also added to
					// one sub-list each, and any other type to none.
					if (node.iType == 0) pd.list_DaoJu_ShengJi.Add(node);
					else if (node.iType == 1) pd.list_DaoJu_ChuShou.Add(node);
					else if (node.iType == 2) pd.list_DaoJu_QiTa.Add(node);
					else if (node.iType == 3) pd.list_DaoJu_LiBao.Add(node);
					break;
				case Enum_ReadType.StageStar:
					StageStar_Node star = new StageStar_Node();
					star.strStageStarData = row;
					pd.List_JiangLi_Stage.Add(star);
					break;
				case Enum_ReadType.MissionOther:
					MissionOther_Node_33 other = new MissionOther_Node_33();
					other.str_MissionId = row[0];
					other.str_MissionType = row[1];
					other.str_TextShow = row[2];
					other.i_num_finshed = int.Parse(row[3]);
					other.enumType = row[4];
					other.strIndex = row[5];
					// Column 6 holds several values separated by '*'.
					other.SetWord(row[6].Split('*'));
					pd.list_Mission_Other.Add(other);
					break;
				case Enum_ReadType.MissionMain:
					MissionMain_Data_Node main = new MissionMain_Data_Node();
					main.strMissionMainData = row;
					pd.list_Mission_Main.Add(main);
					break;
				case Enum_ReadType.Active:
				case Enum_ReadType.Active_ZhuanPan:
					Active_Data_Node active = new Active_Data_Node();
					active.strStageStarData = row;
					(type == Enum_ReadType.Active ? pd.List_Active_Data : pd.List_Active_Data_ZhuanPan).Add(active);
					if (type == Enum_ReadType.Active) GodBLL.ins.OpenActive(active);
					break;
				case Enum_ReadType.Weapon:
					pd.list_Weapon.Add(row);
					break;
			}
		}
	}

	//一行，去掉换行
	public static string[] GetRow(string[,] data, int i)
	{
		string[] row = new string[data.GetLength(1)];
		for (int j = 0; j < row.Length; j++)
		{
			// Trims both ends of every cell. An empty cell stays an empty string.
			row[j] = data[i, j].Trim();
		}
		return row;
	}

	//装备表的列：0 ID((角色+1)*100 + 1武器/2护甲/3鞋子), 1 名称, 5 当前属性, 6 升级效果, 7 生命(护甲), 9 技能伤害(武器), 13 升到下一级的金币; 每个ID 5行, 第n行是n+1级

	//列：类型(0升级 1出售 2其他 3礼包)#道具ID#枚举编号#名称#枚举名#图标#图标底#描述#飘字#数量#升级金币#持续时间#升级持续时间#使用次数#角色_等级#礼包道具ID#礼包道具数量#礼包道具枚举
	private static DaoJu_Node_33 NewDaoJu(string[] row)
	{
		DaoJu_Node_33 node = new DaoJu_Node_33();
		node.iType = int.Parse(row[0]);
		node.itemId = int.Parse(row[1]);
		node.enumIndex = int.Parse(row[2]);
		node.textName = row[3];
		node.enum_name = row[4];
		node.iconName = row[5];
		node.iconName_bg = row[6];
		node.text_miaoShu = row[7];
		node.text_piaoZi = row[8];
		node.num = int.Parse(row[9]);
		// A '*' list such as "100*200*400" becomes [100, 200, 400]. Times are parsed with the
		// invariant culture, so '.' is always the decimal mark.
		node.jinbi_up = Array.ConvertAll(row[10].Split('*'), int.Parse);
		node.timeDelay = Array.ConvertAll(row[11].Split('*'), s => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture));
		node.timeDelay_LevelUp = float.Parse(row[12], System.Globalization.CultureInfo.InvariantCulture);
		node.times_shiyong = int.Parse(row[13]);
		node.roleType_level = row[14];
		// An empty gift ID cell gives three empty arrays, and the count and enum columns are
		// ignored. Otherwise the three columns are split in parallel, so "30001*30002" pairs with
		// counts such as "1*2".
		node.id_libao = row[15].Length == 0 ? new string[0] : row[15].Split('*');
		node.num_libao = Array.ConvertAll(node.id_libao.Length == 0 ? new string[0] : row[16].Split('*'), int.Parse);
		node.enum_libao = Array.ConvertAll(node.id_libao.Length == 0 ? new string[0] : row[17].Split('*'), int.Parse);
		return node;
	}
}
