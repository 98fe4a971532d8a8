/// <summary>
/// Level 1 tier: strength and agility each drop by 1, with a lifetime of 20 and a stack limit of 8.
/// </summary>
public class StudyTargetI : AbstractStudyTargetDefence
{

    private static readonly int TALENT_LVL = 1;

    public StudyTargetI() : base("StudyTargetI", "UI/Talents/study_target_I", TALENT_LVL)
    {
        STRENGTH_STAT_CHANGE = -1;
        AGILITY_STAT_CHANGE = -1;
        TIME_TO_LIVE = 20;
        MAX_NUM_STACK = 8;
    }

}
