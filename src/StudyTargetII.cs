/// <summary>
/// Level 2 tier: strength and agility each drop by 2, with a lifetime of 20 and a stack limit of 8.
/// </summary>
public class StudyTargetII : AbstractStudyTargetDefence
{

    private static readonly int TALENT_LVL = 2;

    public StudyTargetII() : base("StudyTargetII", "UI/Talents/study_target_II", TALENT_LVL)
    {
        STRENGTH_STAT_CHANGE = -2;
        AGILITY_STAT_CHANGE = -2;
        TIME_TO_LIVE = 20;
        MAX_NUM_STACK = 8;
    }

}
