/*
 * Contract for actions that return the set of tiles they affect for a given entity.
 */
using System.Collections.Generic;

public interface IAOEAction
{
    HashSet<Tile> GetAreaOfEffect(Entity e);
}
