/// <summary>
/// Reports whether a buff type stacks: DamageOverTimeStackable returns true and every other type
/// false.
/// </summary>
public static class BuffHelper
{
    public static bool IsStackable (BuffType buffType)
    {
        bool isStackable = false;
        switch (buffType)
        {
            case BuffType.DamageOverTimeStackable:
                isStackable = true;
                break;
        }
        return isStackable;
    }
}
