/*
 * Tracks progress toward one requirement of its owning achievement. DeltaValue adds to the current
 * value and caps it at the requirement's Value.
 */
using UnityEngine;


public class RequirementInfo
{
    public AchievementInfo mpAchiInfo;
    public Requirement mpRequirement;

    public int mnCurrentValue;

    

    public RequirementInfo(Requirement pReq, AchievementInfo pAchi)
    {
        mpAchiInfo = pAchi;
        mpRequirement = pReq;

        mnCurrentValue = 0;
    }

    public virtual void DeltaValue(int delta)
    {
        mnCurrentValue += delta;
        // Only the upper bound is enforced: for example, a value of 4 plus a delta of 3 with a
        // target of 5 becomes 5.
        if (mnCurrentValue >= mpRequirement.Value)
        {
            mnCurrentValue = mpRequirement.Value;
        }
    }
}
