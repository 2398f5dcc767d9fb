/*
 * Holds element evolution level constants and two fixed element lists built once by the static
 * constructor: four primary and four secondary elements.
 */
using System.Collections.Generic;

public static class ElementLevelData
{
    public const int EVOLVE1_LEVEL = 3;
    public const int EVOLVE2_PRIMARY_LEVEL = 8;
    public const int EVOLVE2_SECONDARY_LEVEL = 5;
    public const int TIER_CAP = 2;

    public static readonly List<Element> evolvePrimaryElementList;
    public static readonly List<Element> evolveSecondaryElementList;

    static ElementLevelData ()
    {
        evolvePrimaryElementList = new List<Element>();
        evolvePrimaryElementList.Add(Element.Fire);
        evolvePrimaryElementList.Add(Element.Air);
        evolvePrimaryElementList.Add(Element.Earth);
        evolvePrimaryElementList.Add(Element.Water);

        evolveSecondaryElementList = new List<Element>();
        evolveSecondaryElementList.Add(Element.Lightning);
        evolveSecondaryElementList.Add(Element.Ice);
        evolveSecondaryElementList.Add(Element.Grass);
        evolveSecondaryElementList.Add(Element.Magma);
    }

    /// <summary>
    /// Returns TIER_CAP, which is 2, for any level passed.
    /// </summary>
    public static int GetElementMaxValue (int level)
    {
        return TIER_CAP;
    }
}
