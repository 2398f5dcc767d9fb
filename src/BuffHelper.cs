public static class BuffHelper
{
    /// <summary>
    /// Only DamageOverTimeStackable stacks; every other type returns false.
    /// </summary>
    public static bool IsStackable (BuffType buffType)
    {
        bool b = false;
        switch (buffType)
        {
            case BuffType.DamageOverTimeStackable:
                b = true;
                break;
        }
        return b;
    }
}
