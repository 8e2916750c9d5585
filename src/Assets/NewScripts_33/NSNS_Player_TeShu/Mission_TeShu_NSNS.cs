/*
 * Tracks progress of the entries in GodBLL.publicData.missionOther while a level is played, and
 * decides at the level's end whether enough of them are finished. Each
 * JudgeMission_TeShu_Complete_* method does nothing in endless mode. Otherwise it scans every
 * entry whose enumType text equals the given enum member's name; the action and item kinds also
 * require strIndex to equal the numeric value as text. It then updates i_num_curr and passes the
 * index to JudgeTheSame, which sets the entry's state from i_num_finshed according to
 * str_MissionType. JudgeMission_TeShu_Complete_Overed runs once at the end, resolves 限时通关 entries
 * against the final time and sets isCompletedALL.
 */
using UnityEngine;

using dradevan.Tools;

public class Mission_TeShu_NSNS
{
	/// <summary>
	/// The enum mission_ tesu_ type.
	/// </summary>
	public enum Enum_Mission_TeShu_Type {
		/// <summary>
		/// Entries are matched by member name through type.ToString(), so renaming a member needs
		/// the same rename in the enumType text of the mission data.
		/// </summary>
		Nono = 0,

		使用技能,
		冲客接力,
		限时通关,
		踩蘑菇,
		拳套相关,
		加速带,
		记忆训练,
		基础操作,

		获得道具,
		使用道具,
	}

	//做标识..., 玩家有时候会自杀.. 所以三个任务完成后通知一次就可以..
	public bool isCompletedALL;

	/// <summary>
	/// Not read by the methods here; each method takes its type as a parameter.
	/// </summary>
	public Enum_Mission_TeShu_Type enum_Mission_TeShu_Type;


	#region 方法

	/// <summary>
	/// Judges the mission_ tesu_ complete_ gaming.
	/// </summary>
	public void JudgeMission_TeShu_Complete_Gaming(Enum_Mission_TeShu_Type type)
	{
		// In endless mode no mission progress is recorded.
		if (!ConstValue.isEndless)
		{
			for (int i = 0; i < GodBLL.publicData.missionOther.Length; i++)
			{
				// Counter kind: every matching entry gains one per call, whatever its strIndex
				// holds.
				if (GodBLL.publicData.missionOther[i].enumType.Equals(type.ToString()))
				{
					GodBLL.publicData.missionOther[i].i_num_curr++;
					JudgeTheSame(i);
				}
			}
		}
	}

	/// <summary>
	/// 根据玩家操作.
	/// </summary>
	public void JudgeMission_TeShu_Complete_Action(Enum_Mission_TeShu_Type type, Enum_PlayerAction playerAction)
	{
		if (!ConstValue.isEndless)
		{
			// An action whose enum value is 4 matches only entries whose strIndex is "4".
			string playerActionIndex = ((int)playerAction).ToString();
			//判断的类型是否相符合.
			for (int i = 0; i < GodBLL.publicData.missionOther.Length; i++)
			{
				if (GodBLL.publicData.missionOther[i].enumType.Equals(type.ToString()) && GodBLL.publicData.missionOther[i].strIndex.Equals(playerActionIndex))
				{
					// Progress is replaced by the player's running total for this action rather
					// than incremented, so repeated calls without new actions leave it unchanged.
					GodBLL.publicData.missionOther[i].i_num_curr = PlayerManager.ins.playerCount.data.GetPlayerActionTime(playerAction);
					JudgeTheSame(i);
				}
			}
		}
	}

	/// <summary>
	/// 获得道具的任务.
	/// </summary>
	public void JudgeMission_TeShu_Complete_GetItem(Enum_Mission_TeShu_Type type, dradevan.Item.Enum_ItemID itemID)
	{
		if (!ConstValue.isEndless)
		{
			string ItemIndex = ((int)itemID).ToString();
			//判断的类型是否相符合.
			for (int i = 0; i < GodBLL.publicData.missionOther.Length; i++)
			{
				if (GodBLL.publicData.missionOther[i].enumType.Equals(type.ToString()) && GodBLL.publicData.missionOther[i].strIndex.Equals(ItemIndex))
				{
					// A result of -1 leaves the entry untouched; any other value becomes its
					// progress.
					int j = GodBLL.publicData.Get_Mission_Other_GetItem(itemID);
					if (j != -1)
					{
						GodBLL.publicData.missionOther[i].i_num_curr = j;
						JudgeTheSame(i);
					}
				}
			}
		}
	}

	/// <summary>
	/// 使用道具的任务.
	/// </summary>
	public void JudgeMission_TeShu_Complete_UseItem(Enum_Mission_TeShu_Type type, dradevan.Item.Enum_ItemID itemID)
	{
		if (!ConstValue.isEndless)
		{
			string ItemIndex = ((int)itemID).ToString();

			//判断的类型是否相符合.
			for (int i = 0; i < GodBLL.publicData.missionOther.Length; i++)
			{
				if (GodBLL.publicData.missionOther[i].enumType.Equals(type.ToString()) && GodBLL.publicData.missionOther[i].strIndex.Equals(ItemIndex))
				{
					// Unlike the get-item kind, which copies a total, the use-item kind counts one
					// per call.
					GodBLL.publicData.missionOther[i].i_num_curr++;

					JudgeTheSame(i);
				}
			}
		}
	}

	//判断相同操作的情况.
	void JudgeTheSame(int k)
	{
		// Here a type "1" entry only moves between 进行中 and 失败. For 限时通关 entries,
		// JudgeMission_TeShu_Complete_Overed decides 已完成 later.
		if (GodBLL.publicData.missionOther[k].str_MissionType.Equals("1"))
		{
			// 1代表的是 小于, 计时任务等等, 还有 当前值需要显示表示进度啊..
			if (GodBLL.publicData.missionOther[k].i_num_curr <= GodBLL.publicData.missionOther[k].i_num_finshed)
			{
				GodBLL.publicData.missionOther[k].enum_finshed_type = MissionOther_Node_33.Enum_Finshed_Type.进行中;
			}
			else
			{
				GodBLL.publicData.missionOther[k].enum_finshed_type = MissionOther_Node_33.Enum_Finshed_Type.失败;
			}
		}
		else if (GodBLL.publicData.missionOther[k].str_MissionType.Equals("2"))
		{
			// 2代表的是 大于...
			if (GodBLL.publicData.missionOther[k].i_num_curr >= GodBLL.publicData.missionOther[k].i_num_finshed)
			{		
				// A str_MissionType other than "1" or "2" leaves the state as it was.
				GodBLL.publicData.missionOther[k].enum_finshed_type = MissionOther_Node_33.Enum_Finshed_Type.已完成;
			}
			else
			{		
				GodBLL.publicData.missionOther[k].enum_finshed_type = MissionOther_Node_33.Enum_Finshed_Type.进行中;
			}
		}
	}

	//关卡完成情况调用一次.
	public void JudgeMission_TeShu_Complete_Overed(float gameTime)
	{
		if (!ConstValue.isEndless)
		{
			//判断玩家完成
			int k = 1;
			// k starts at 1, so two entries ending 已完成 bring it to 3 and set isCompletedALL; one
			// brings it only to 2, which gives false.
			if (GodBLL.publicData.missionOther != null)
			{
				for (int i = 0; i < GodBLL.publicData.missionOther.Length; i++)
				{
					// Entries already 已完成 are counted without being evaluated again, so they stay
					// 已完成.
					if (GodBLL.publicData.missionOther[i].enum_finshed_type == MissionOther_Node_33.Enum_Finshed_Type.已完成)
					{
						k++;
					}
					else
					{
						// Only unfinished 限时通关 entries are resolved here. Other unfinished entries
						// keep their state and are not counted.
						if (GodBLL.publicData.missionOther[i].enumType.Equals(Enum_Mission_TeShu_Type.限时通关.ToString()))
						{
							// Example: with a target of 60 and gameTime 55.5, type "1" gives 55.5
							// <= 60 and so 已完成, while type "2" gives 失败.
							GodBLL.publicData.missionOther[i].f_time_curr = gameTime;

							if (GodBLL.publicData.missionOther[i].str_MissionType.Equals("1"))
							{
								// 1代表的是 小于, 计时任务等等, 还有 当前值需要显示表示进度啊..
								if (GodBLL.publicData.missionOther[i].f_time_curr <= GodBLL.publicData.missionOther[i].i_num_finshed)
								{
									GodBLL.publicData.missionOther[i].enum_finshed_type = MissionOther_Node_33.Enum_Finshed_Type.已完成;
									k++;
								}
								else
								{
									GodBLL.publicData.missionOther[i].enum_finshed_type = MissionOther_Node_33.Enum_Finshed_Type.失败;
								}
							}
							else if (GodBLL.publicData.missionOther[i].str_MissionType.Equals("2"))
							{
								// 2代表的是 大于...
								if (GodBLL.publicData.missionOther[i].f_time_curr >= GodBLL.publicData.missionOther[i].i_num_finshed)
								{		
									GodBLL.publicData.missionOther[i].enum_finshed_type = MissionOther_Node_33.Enum_Finshed_Type.已完成;
									k++;
								}
								else
								{		
									GodBLL.publicData.missionOther[i].enum_finshed_type = MissionOther_Node_33.Enum_Finshed_Type.失败;
								}
							}
						}
					}
				}

				//判断
				if (k >= 3)
				{
					isCompletedALL = true;
				}
				else
				{
					isCompletedALL = false;
				}
			}
		}
	}
	#endregion //Other

}
