/*
 * Tracks which achievements have already been announced in this session. When player data changes,
 * it checks achievement targets and queues each newly reached one once on AchieveAnimation. Each
 * check method returns at once while self.player is null and walks the Config.t_achieve_types list
 * for its kind. It passes every hit through IsFirstComplete before adding it to the shared
 * completeAchieve list, and that list is what stops a repeat. LoadFromClient merges ids from
 * outside into the list, and OnInit clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LuaAchieve
{
    /// <summary>
    /// Ids already queued for animation; they persist across calls until OnInit clears them.
    /// </summary>
    static List<int> completeAchieve = new List<int>();
    /// <summary>
    /// Empties the session list, so every reached achievement can be announced again unless
    /// self.player.achieve_reward already holds its id.
    /// </summary>
    public static void OnInit()
    {
        completeAchieve.Clear();
        PushCompleteInfoToClient();
    }

    /// <summary>
    /// Returns false when id is in completeAchieve or in self.player.achieve_reward, so an
    /// achievement is first only if neither list has it; both checks are linear scans. self.player
    /// is read without a null check here, so callers must guard it, as the check methods below do.
    /// </summary>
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

        // Keys 30 and 130 are used directly; an achievement passes once self.get_achieve_num for
        // its id reaches target_num, for example 10 of 10, and IsFirstComplete is only scanned
        // after that test succeeds.
        for (int i = 0; i < Config.t_achieve_types[30].Count; i++)
        {
            t_achievement achieve = Config.t_achieve_types[30][i];
            if (self.get_achieve_num(achieve.id) >= achieve.target_num && IsFirstComplete(achieve.id))
            {
                SHOOTER.AchieveAnimation.Instance.AddHallAchieve(achieve.id, true);
                completeAchieve.Add(achieve.id);
            }
        }
        for (int i = 0; i < Config.t_achieve_types[130].Count; i++)
        {
            t_achievement achieve = Config.t_achieve_types[130][i];
            if (self.get_achieve_num(achieve.id) >= achieve.target_num && IsFirstComplete(achieve.id))
            {
                SHOOTER.AchieveAnimation.Instance.AddHallAchieve(achieve.id, true);
                completeAchieve.Add(achieve.id);
            }
        }


    }

    public static void RoleAmountChange(bool delay)
    {
        if (self.player == null)
        {
            return;
        }
        
        for (int i = 0; i < Config.t_achieve_types[(int)AchieveType.eTYPE_ROLE_NUM].Count; i++)
        {
            t_achievement achieve = Config.t_achieve_types[(int)AchieveType.eTYPE_ROLE_NUM][i];
            int roleAmount = 0;
            for (int j = 0; j < self.roles.Count; j++)
            {
                bool add = true;
                t_role role = Config.get_t_role(self.roles[j].template_id);
                // A param1 of 2 matches any sex and a param2 of 0 matches any color; with param1 1
                // and param2 3, only roles with sex 1 and color 3 are counted.
                if (achieve.param1 != 2 && achieve.param1 != role.sex)
                {
                    add = false;
                }
                if (achieve.param2 != 0 && achieve.param2 != role.color)
                {
                    add = false;
                }
                if (add)
                {
                    roleAmount++;
                }
            }
            
            if (roleAmount >= achieve.target_num && IsFirstComplete(achieve.id))
            {
                // delay comes from the caller here, while the other checks pass fixed values.
                SHOOTER.AchieveAnimation.Instance.AddHallAchieve(achieve.id, delay);
                completeAchieve.Add(achieve.id);
            }
        }
        
    }

    public static void AccountLevelUp()
    {
        if (self.player == null)
        {
            return;
        }
        
        for (int i = 0; i < Config.t_achieve_types[(int)AchieveType.eTYPE_ACCOUNT_LEVEL].Count; i++)
        {
            t_achievement achieve = Config.t_achieve_types[(int)AchieveType.eTYPE_ACCOUNT_LEVEL][i];
            // Compares the player level directly with target_num; level 12 completes targets 10
            // and 12 but not 15.
            if (self.player.level >= achieve.target_num && IsFirstComplete(achieve.id))
            {
                SHOOTER.AchieveAnimation.Instance.AddHallAchieve(achieve.id, false);
                completeAchieve.Add(achieve.id);
            }
        }
    }

    public static void RoleStarLevelUp()
    {
        if (self.player == null)
        {
            return;
        }
        for (int i = 0; i < Config.t_achieve_types[(int)AchieveType.eTYPE_ROLE_STAR].Count; i++)
        {
            t_achievement achieve = Config.t_achieve_types[(int)AchieveType.eTYPE_ROLE_STAR][i];
            // param1 names a role template; the achievement completes when any owned role of that
            // template has a level at or above target_num.
            int role_id = achieve.param1;
            for (int j = 0; j < self.roles.Count; j++)
            {
                if (role_id == self.roles[j].template_id && achieve.target_num <= self.roles[j].level && IsFirstComplete(achieve.id))
                {
                    SHOOTER.AchieveAnimation.Instance.AddHallAchieve(achieve.id, false);
                    completeAchieve.Add(achieve.id);
                    // Stops at the first qualifying role so the id is queued only once per call.
                    break;
                }
            }
        }
    }

    public static void PushCompleteInfoToClient()
    {
        ArrayList completeIds = new ArrayList();
        for (int i = 0; i < completeAchieve.Count; i++)
        {
            completeIds.Add(completeAchieve[i]);
        }
    }

    public static void LoadFromClient(ArrayList arrList)
    {
        // The lookup is built once from the current list before the loop, so a value repeated
        // inside arrList is added each time it appears; each entry must be a boxed int or the cast
        // throws.
        Dictionary<int, bool> completed = new Dictionary<int, bool>();
        for (int i = 0; i < completeAchieve.Count; i++)
        {
            completed[completeAchieve[i]] = true;
        }
        for (int i = 0; i < arrList.Count; i++)
        {
            if (!completed.ContainsKey((int)arrList[i]))
            {
                completeAchieve.Add((int)arrList[i]);
            }
        }
    }
}
