/*
 * Quest progress stages valued 0 to 2, with IntermediateStart pinned at 65535.
 */
namespace PELDETRO.SecretaryWish
{
    public enum QuestProgress
    {
        Introduction,
        PrimaryStart,
        PrimaryCompletion,
        IntermediateStart = 65535
    }
}
