/*
 * Obstruction with no rendering logic of its own. Its JSON carries only the destructibility flag,
 * so outer and active state are neither saved nor restored.
 */
using UnityEngine;

public class SimpleObstruction : Obstruction
{
    void Awake()
    {

    }

    public override void Reactivate()
    {

    }

    public override void Start()
    {
        base.Start();
    }

    public override void RenderObstructionProperly()
    {
    }

    public override void FillFromJson(JsonObstruction jsonObstruction)
    {
        base.FillFromJson(jsonObstruction);
    }

    public override JsonObstruction GetJson()
    {
        return new JsonSimpleObstruction() {
            isDestructibleInGame = isIndestructibleInGame,
        };
    }
}
