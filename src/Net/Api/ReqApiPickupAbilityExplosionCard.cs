/*
 * Declares the pickup_ability_explosion_card request, which adds no fields of its own, so
 * validation, post data and packing come from ReqApiBase unchanged.
 */
namespace PELDETRO.Net
{
    public class ReqApiPickupAbilityExplosionCard : ReqApiBase
    {
        public ReqApiPickupAbilityExplosionCard()
            : base()
        {

        }

        public override string ApiName
        {
            get { return "pickup_ability_explosion_card"; }
        }

        public override bool IsSync
        {
            get { return false; }
        }

        public override bool IsSecure
        {
            get { return false; }
        }
    }
}
