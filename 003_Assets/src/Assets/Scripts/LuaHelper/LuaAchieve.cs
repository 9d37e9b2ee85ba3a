using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LuaAchieve
{
    static List<int> completeAchieve = new List<int>();
    public static void OnInit()
    {
        completeAchieve.Clear();
        PushCompleteInfoToClient();
    }

    public static bool IsFirstComplete(int id)
    {
        for (int i = 0; i < completeAchieve.Count; i++)
        {
            if (completeAchieve[i] == id)
            {
                return false;
            }
        }

        for (int i = 0; i < self.player.achieve_reward.Count; i++)
        {
            if (self.player.achieve_reward[i] == id)
            {
                return false;
            }
        }
        return true;
    }

    public static void TTypeChange()
    {
        if (self.player == null)
        {
            return;
        }

        for (int i = 0; i < Config.t_achieve_types[30].Count; i++)
        {
            t_achievement dic = Config.t_achieve_types[30][i];
            if (self.get_achieve_num(dic.id) >= dic.target_num && IsFirstComplete(dic.id))
            {
                SHOOTER.AchieveAnimation.Instance.AddHallAchieve(dic.id, true);
                completeAchieve.Add(dic.id);
            }
        }
        for (int i = 0; i < Config.t_achieve_types[130].Count; i++)
        {
            t_achievement dic = Config.t_achieve_types[130][i];
            if (self.get_achieve_num(dic.id) >= dic.target_num && IsFirstComplete(dic.id))
            {
                SHOOTER.AchieveAnimation.Instance.AddHallAchieve(dic.id, true);
                completeAchieve.Add(dic.id);
            }
        }


    }

    public static void RoleAmountChange(bool delay)
    {
        if (self.player == null)
        {
            return;
        }
        
        for (int i = 0; i < Config.t_achieve_types[1].Count; i++)
        {
            t_achievement dic = Config.t_achieve_types[1][i];
            int roleAmount = 0;
            for (int j = 0; j < self.roles.Count; j++)
            {
                bool add = true;
                t_role role = Config.get_t_role(self.roles[j].template_id);
                if (dic.param1 != 2 && dic.param1 != role.sex)
                {
                    add = false;
                }
                if (dic.param2 != 0 && dic.param2 != role.color)
                {
                    add = false;
                }
                if (add)
                {
                    roleAmount++;
                }
            }
            
            if (roleAmount >= dic.target_num && IsFirstComplete(dic.id))
            {
                SHOOTER.AchieveAnimation.Instance.AddHallAchieve(dic.id, delay);
                completeAchieve.Add(dic.id);
            }
        }
        
    }

    public static void AccountLevelUp()
    {
        if (self.player == null)
        {
            return;
        }
        
        for (int i = 0; i < Config.t_achieve_types[2].Count; i++)
        {
            t_achievement dic = Config.t_achieve_types[2][i];
            if (self.player.level >= dic.target_num && IsFirstComplete(dic.id))
            {
                SHOOTER.AchieveAnimation.Instance.AddHallAchieve(dic.id, false);
                completeAchieve.Add(dic.id);
            }
        }
    }

    public static void RoleStarLevelUp()
    {
        if (self.player == null)
        {
            return;
        }
        for (int i = 0; i < Config.t_achieve_types[3].Count; i++)
        {
            t_achievement dic = Config.t_achieve_types[3][i];
            int role_id = dic.param1;
            for (int j = 0; j < self.roles.Count; j++)
            {
                if (role_id == self.roles[j].template_id && dic.target_num <= self.roles[j].level && IsFirstComplete(dic.id))
                {
                    SHOOTER.AchieveAnimation.Instance.AddHallAchieve(dic.id, false);
                    completeAchieve.Add(dic.id);
                    break;
                }
            }
        }
    }

    public static void PushCompleteInfoToClient()
    {
        ArrayList CompleteID = new ArrayList();
        for (int i = 0; i < completeAchieve.Count; i++)
        {
            CompleteID.Add(completeAchieve[i]);
        }
    }

    public static void LoadFromClient(ArrayList arrList)
    {
        Dictionary<int, bool> tmp = new Dictionary<int, bool>();
        for (int i = 0; i < completeAchieve.Count; i++)
        {
            tmp[completeAchieve[i]] = true;
        }
        for (int i = 0; i < arrList.Count; i++)
        {
            if (!tmp.ContainsKey((int)arrList[i]))
            {
                completeAchieve.Add((int)arrList[i]);
            }
        }
    }
}
