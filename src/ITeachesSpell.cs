/// <summary>
/// Teaches a spell: a chance to learn, a learning attempt, the spell itself, and a penalty.
/// </summary>
public interface ITeachesSpell
{
    float GetChanceToLearn(Entity e);
    bool TryToLearn(Entity e);
    Spell GetSpellToLearn(Entity learner);
    float GetLearningPenalty();
}
