/*
 * Supplies a translated title, a translated description and a list of impact descriptions.
 */
using System.Collections.Generic;

public interface IExplorable
{
    string GetTranslatedTitle();
    string GetTranslatedDescription();
    List<BaseExplorable.ImpactDescription> GetImpactDescriptions();

}
