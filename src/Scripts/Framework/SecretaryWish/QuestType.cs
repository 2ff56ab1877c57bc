/*
 * Quest kinds; Normal, value 0, is what an unset field holds.
 */
namespace PELDETRO.SecretaryWish
{
    public enum QuestType
    {
        Normal,
        SpotEvent,
        DailyEvent
    }
}
