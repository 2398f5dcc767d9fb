/// <summary>
/// Asset listing predefined monsters for the tutorial's battle.
/// </summary>
public class TutorialConfig : UnityEngine.ScriptableObject
{
    public PredefinedMonster[] battleMonsterList;
}
