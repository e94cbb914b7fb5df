using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A manager to keep track of achievements and achievement requirements for the current savedata.
///     - Keeps track of achievements
///     - Keeps track of each requirement
///     - Updates requirement progress given a achievement requirement tag
/// </summary>
/// <remarks> Achievement Requirement progress- when an achievement requirement tag is triggered, the manager checks and updates each
/// individual achievement. If any requirements are updated, the achievement data is saved.
/// Requirement progress is saved at every update because this is not something that occurs too frequently.
/// </remarks>

public static class CAchievementManager
{
    static List<AchievementInfo> mpAchievements;

    /// <summary>
    /// T lets callers supply an AchievementInfo subclass. Saved progress is loaded after all
    /// entries exist, overwriting the zero starting values.
    /// </summary>
    public static void Initialise<T>() where T: AchievementInfo, new()
    {
        mpAchievements = new List<AchievementInfo>();
        foreach (Achievement jAchievement in CStatsManager.Achievements)
        {
            T info = new T();
            info.Initialise(jAchievement);
            mpAchievements.Add(info);
        }
        LoadAchievements();
    }

    public static AchievementInfo GetAchievement(string achievementName)
    {
        AchievementInfo info = mpAchievements.Find(e => e.mpAchievement.Name == achievementName);
        return info;
    }
    /// <summary>
    /// The ID is the position in the list, which follows CStatsManager.Achievements order.
    /// </summary>
    public static AchievementInfo GetAchievement(int achievementID)
    {
        AchievementInfo info = mpAchievements[achievementID];
        return info;
    }
    public static int GetAchievementNum()
    {
        return mpAchievements.Count;
    }

    /// <param name="achivementValue">This can only be used if the requirement for that achievement is a progress target. </param>
    public static void AchievementCallback(string achievementTag, int achivementValue = 1)
    {
        for (int i = 0; i < mpAchievements.Count; i++)
        {
            AchievementInfo jInfo = mpAchievements[i];
            // Completed achievements are skipped, so their progress is never changed or saved
            // again.
            if (jInfo.IsCompleted)
            {
                continue;
            }
            bool bUpdatedAnyRequirement = false;

            foreach (RequirementInfo jRequirement in jInfo.mpRequirements)
            {                
                if (jRequirement.mpRequirement.Tag == achievementTag)
                {
                    bUpdatedAnyRequirement = true;
                    jRequirement.DeltaValue(achivementValue);
                }
            }


            if (jInfo.IsCompleted)
            {
                jInfo.CompleteAchievement();
            }
            // Only achievements with a matching tag are written, keeping PlayerPrefs writes to
            // those touched.
            if (bUpdatedAnyRequirement)
            {
                SaveAchievement(i);
            }
        }
    }

    static void LoadAchievements()
    {
        for (int i = 0; i < mpAchievements.Count; i++)
        {
            AchievementInfo jInfo = mpAchievements[i];
            int nReqCount = jInfo.mpAchievement.Requirements.Length;
            for (int j = 0; j < nReqCount; j++)
            {
                RequirementInfo jRequirement = jInfo.mpRequirements[j];
                
                // Key is "Achi_" + name + "_" + requirement index, e.g. "Achi_Win_0"; a missing
                // key loads as 0. Renaming an achievement or reordering requirements detaches
                // saved progress.
                jRequirement.mnCurrentValue = PlayerPrefs.GetInt("Achi_" + jInfo.mpAchievement.Name + "_" + j, 0);
            }
        }
    }

    public static void SaveAchievements()
    {
        for (int i = 0; i < mpAchievements.Count; i++)
        {
            SaveAchievement(i);
        }
    }

    static void SaveAchievement(int achiID)
    {
        AchievementInfo jInfo = mpAchievements[achiID];
        for (int i = 0; i < jInfo.mpRequirements.Count; i++)
        {
            RequirementInfo jRequirement = jInfo.mpRequirements[i];
            PlayerPrefs.SetInt("Achi_" + jInfo.mpAchievement.Name + "_" + i, jRequirement.mnCurrentValue);
        }
    }
}
