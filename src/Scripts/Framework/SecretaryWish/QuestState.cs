/*
 * Quest states valued 0 to 2 in the listed order.
 */
namespace PELDETRO.SecretaryWish
{
    public enum QuestState
    {
        ReceivedOrder,
        Achieved,
        ReceivedReward
    }
}
