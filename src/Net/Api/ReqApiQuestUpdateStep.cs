/*
 * Declares the quest_update_step request, which has no fields of its own and relies on ReqApiBase
 * for validation, post data and packing.
 */
namespace PELDETRO.Net
{
    public class ReqApiQuestUpdateStep : ReqApiBase
    {
        public ReqApiQuestUpdateStep()
            : base()
        {

        }

        public override string ApiName
        {
            get { return "quest_update_step"; }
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
