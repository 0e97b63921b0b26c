/*
 * Ways a content item can be unlocked: default or slot machine.
 */
namespace Utils
{
    public enum UnlockedBy
    {
        Default,
        SlotMachine
    }
}
