/*
 * Tallies a player's statistics: actions, items collected, enemies killed, deaths, revives, skill
 * uses and other counts. Each increment goes to every CollectData in listUpdate, not only this
 * component's own data. Awake picks the list, a fresh one in endless mode or otherwise the mission
 * data's shared list, and registers this component's data in it; OnDestroy removes that data.
 * After updating the counters, most increments run the mission and achievement checks and then
 * raise OnAddTime. The getters read only this component's own data.
 */
using UnityEngine;
using System.Collections.Generic;
using dradevan.Tools;
using dradevan;
using dradevan.Item;

public class PlayerCount : MonoBehaviour
{
    /// <summary>
    /// Stays free of duplicates because AddColliderIndex checks before adding.
    /// </summary>
    public List<int> listColliderIndex = new List<int>();

    public CollectData data = null;

    public List<CollectData> listUpdate = null;

	void Awake()
    {
        if (ConstValue.isEndless)
        {
            listUpdate = new List<CollectData>();
        }
        else
        {
           // This list is shared, so the Add and Remove calls below change the mission data's list
           // as well.
           listUpdate = GodBLL.missionData.listUpdate;
        }

        data = new CollectData();
        
        listUpdate.Add(data);
	}
	
	void Start()
    {
	    
	}

    void OnDestroy()
    {
        // Unregistering keeps the shared list from feeding a destroyed component's data.
        listUpdate.Remove(data);
    }

    public void AddPlayerActionTime(Enum_PlayerAction actionType)
    {
        for (int i = 0, max = listUpdate.Count; i < max; i++)
        {
            listUpdate[i].AddPlayerActionTime(actionType);
        }

        // Checks run after every counter is updated, so they see the new values.
        GodBLL.missionData.CheckMission();
        GodBLL.missionData.CheckChengJiu(MissionData.Enum_ChengJiuCheckType.PlayerControl);

        // The event fires last, after the counters and checks.
        if (OnAddTime != null)
        {
            OnAddTime(Enum_CountChangeType.PlayerAction, actionType);
        }
    }

    /// <summary>
    /// Reads this component's own data, not the other entries in listUpdate.
    /// </summary>
    public int GetPlayerActionTime(Enum_PlayerAction actionType)
    {
        return data.GetPlayerActionTime(actionType);
    }

    public void AddItemNum(Enum_ItemID id)
    {
        for (int i = 0, max = listUpdate.Count; i < max; i++)
        {
            listUpdate[i].AddItemNum(id);
        }

        GodBLL.missionData.CheckMission();

        GodBLL.missionData.CheckChengJiu(MissionData.Enum_ChengJiuCheckType.EarnItem);

        if(OnAddTime != null)
        {
            OnAddTime(Enum_CountChangeType.EatItemNum, id);
        }
    }

    public int GetItemNum(Enum_ItemID id)
    {
        return data.GetItemNum(id);
    }

    public void KillEnemy(Enum_EnemyType type)
    {
        for (int i = 0, max = listUpdate.Count; i < max; i++)
        {
            listUpdate[i].KillEnemy(type);
        }

        GodBLL.missionData.CheckMission();

        GodBLL.missionData.CheckChengJiu(MissionData.Enum_ChengJiuCheckType.KillEnemy);

        if (OnAddTime != null)
        {
            OnAddTime(Enum_CountChangeType.KillEnemy, type);
        }
    }

    public int GetKillEnemyNum(Enum_EnemyType type)
    {
        return data.GetKillEnemyNum(type);
    }

    public int GetTotalKillEnemyNum()
    {
        return data.GetTotalKillEnemyNum();
    }

    public void AddColliderIndex(int index)
    {
        if (!listColliderIndex.Contains(index))
        {
            listColliderIndex.Add(index);
        }
    }

    public bool IsContainsColliderIndex(int index)
    {
        return listColliderIndex.Contains(index);
    }

    public int attrPlayerRevive
    {
        get { return data.GetOtherCount(CollectData.Enum_CountType.PlayerRevive); }
    }

    /// <summary>
    /// Unlike the action, item and kill methods, these three run the achievement check before the
    /// mission check.
    /// </summary>
    public void PlayerDead()
    {
        for (int i = 0, max = listUpdate.Count; i < max; i++)
        {
            listUpdate[i].AddOtherCount(CollectData.Enum_CountType.PlayerDead, 1);
        }

        GodBLL.missionData.CheckChengJiu(MissionData.Enum_ChengJiuCheckType.PlayerAction);
        GodBLL.missionData.CheckMission();

        if (OnAddTime != null)
        {
            OnAddTime(Enum_CountChangeType.PlayerDead, 1);
        }
    }

    public void PlayerRevive()
    {
        for (int i = 0, max = listUpdate.Count; i < max; i++)
        {
            listUpdate[i].AddOtherCount(CollectData.Enum_CountType.PlayerRevive, 1);
        }

        GodBLL.missionData.CheckChengJiu(MissionData.Enum_ChengJiuCheckType.PlayerAction);
        GodBLL.missionData.CheckMission();

        if (OnAddTime != null)
        {
            OnAddTime(Enum_CountChangeType.PlayerRevive, 1);
        }
    }

    public void PlayerUseSkill()
    {
        for (int i = 0, max = listUpdate.Count; i < max; i++)
        {
            listUpdate[i].AddOtherCount(CollectData.Enum_CountType.PlayerUseSkill, 1);
        }

        GodBLL.missionData.CheckChengJiu(MissionData.Enum_ChengJiuCheckType.PlayerAction);
        GodBLL.missionData.CheckMission();

        if (OnAddTime != null)
        {
            OnAddTime(Enum_CountChangeType.PlayerSkill, 1);
        }
    }

    /// <summary>
    /// Passes delta unchanged to every entry and raises no OnAddTime event.
    /// </summary>
    public void AddOtherCount(CollectData.Enum_CountType type, int delta)
    {
        for (int i = 0, max = listUpdate.Count; i < max; i++)
        {
            listUpdate[i].AddOtherCount(type, delta);
        }

        GodBLL.missionData.CheckChengJiu(MissionData.Enum_ChengJiuCheckType.OtherCount);
        GodBLL.missionData.CheckMission();
    }

    /// <summary>
    /// The second argument is a boxed enum value or, for death, revive and skill, the integer 1.
    /// </summary>
    public delegate void AddTime(Enum_CountChangeType type, object changeTypeEnum);
    public AddTime OnAddTime = null;
}
