using UnityEngine;

namespace dradevan.productions
{
	/// <summary>
	/// Every member has an explicit number, so reordering or inserting members never changes
	/// existing values; groups start at 0, 100 and 1000.
	/// </summary>
	public enum Enum_PayID
	{
		/// <summary>
		/// Zero is the enum's default, so an unassigned field reads as 冲客满级.
		/// </summary>
		冲客满级						= 0		// 冲客满级
		, 道具满级						= 1		// 道具满级
		, 能量瓶						= 2		// 能量瓶
		, 复活大礼包					= 3		// 复活
		, 冲关大礼包					= 4 	// 冲关大礼包
		, 购买道具						= 5		// 购买道具
		, 终极冲客						= 6		// 终极冲客
		, 冠军冲客						= 7		// 冠军冲客
		, 体验礼包						= 8		// 体验礼包
		, 理工男礼包					= 9		// 理工男礼包
		, 挑战大礼包					= 10	// 挑战大礼包
		, 碎片礼包						= 11	// 碎片礼包
		
		, appstore_id		= 100

		, com_dradevan_nsns_60	= 101		// 60钻石
		, com_dradevan_nsns_180	= 102		// 180钻石
		, com_dradevan_nsns_360	= 103		// 360钻石
		, com_dradevan_nsns_600	= 104		// 600钻石
		, com_dradevan_nsns_1280	= 105			// 1280钻石
		
		, item_guard			= 1000				// 盾牌
		, com_dradevan_qmzj_jb_10	= 1001		// 600金币
		, com_dradevan_qmzj_jb_20	= 1002		// 1200金币
		, com_dradevan_qmzj_jb_40	= 1003		// 2800金币
		, com_dradevan_qmzj_jb_100	= 1004		// 7400金币
		, com_dradevan_qmzj_jb_400	= 1005		// 30000金币
	}
}
