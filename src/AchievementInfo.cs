/*
 * Tracks one achievement's progress as a list of RequirementInfo entries. Initialise builds one
 * entry for each of the achievement's requirements, IsCompleted compares each entry against its
 * target, and CompleteAchievement sets the completed flag once. Initialise must run before
 * IsCompleted, because the list is null until then.
 */
using UnityEngine;
using System.Collections.Generic;




public class AchievementInfo
{
    public Achievement mpAchievement;
    public List<RequirementInfo> mpRequirements;
    public bool mbCompleted;
    

    public AchievementInfo()
    {

    }
    public virtual void Initialise(Achievement pAchi)
    {
        Debug.Log("Achi Init");
        mpAchievement = pAchi;
        mbCompleted = false;

        mpRequirements = new List<RequirementInfo>();
        foreach (Requirement jObj in mpAchievement.Requirements)
        {
            mpRequirements.Add(new RequirementInfo(jObj, this));
        }
    }

    public bool IsCompleted
    {
        get 
        {
            bool bComplete = true;

            foreach (RequirementInfo jRequirementInfo in mpRequirements)
            {
                // A requirement counts as met once its current value reaches Value, and a list
                // with no requirements yields true. This check does not read mbCompleted.
                if (jRequirementInfo.mnCurrentValue < jRequirementInfo.mpRequirement.Value)
                {
                    bComplete = false;
                    break;
                }
            }

            return bComplete;
        }
    }

    public virtual void CompleteAchievement()
    {
        if (mbCompleted)
        {
            return;
        }
        mbCompleted = true;
    }
}
