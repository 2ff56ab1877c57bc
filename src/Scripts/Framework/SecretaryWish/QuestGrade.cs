/*
 * Three quest grades with values 0 to 2 in listed order.
 */
namespace PELDETRO.SecretaryWish
{
    public enum QuestGrade
    {
        Primary,
        Intermediate,
        Senior
    }
}
