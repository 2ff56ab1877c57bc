/*
 * Holds the settings for one ranking page request (page number, filter, today or previous day,
 * jump to own page) and turns them into a network request. Clone lets screens change a copy
 * without touching the settings they keep. ToName gives the display text for a filter.
 */
namespace PELDETRO.OwnerVersus
{
    using UnityEngine;
    using PELDETRO;

    public class OwnerVSRankingPageInfo
    {
        public enum FilterType
        {
            Normal,
        }

        /// <summary>
        /// Index is the 1-based page number sent to the server; screens set it to 1 for the first
        /// page.
        /// </summary>
        public int Index = 0;
        public bool IsToday;
        public bool IsSkipToOwnPage = false;

        public OwnerVSRankingPageInfo.FilterType Filter { get; set; }

        /// <summary>
        /// Maps the settings to request fields. date is 0 for today and 1 otherwise, own_page is 1
        /// only when skipping to the player's own page, and type is the enum value, so Normal sends
        /// 0.
        /// </summary>
        public PELDETRO.Net.ReqApiGetOwnerVsRankingInfo ToNetRequest()
        {
            var req = PELDETRO.Net.NetCommandExtension.ToRequest(PELDETRO.Net.NetCommand.REQ_API_GET_OWNER_VS_RANKING_INFO) as PELDETRO.Net.ReqApiGetOwnerVsRankingInfo;
            req.page = Index;
            req.type = (int)this.Filter;
            req.date = IsToday ? 0 : 1;
            req.own_page = IsSkipToOwnPage ? 1 : 0;
            return req;
        }

        /// <summary>
        /// Copies every field, so changing the copy never alters the page settings a screen keeps.
        /// </summary>
        public OwnerVSRankingPageInfo Clone()
        {
            var info = new OwnerVSRankingPageInfo();
            info.Index = this.Index;
            info.Filter = this.Filter;
            info.IsToday = this.IsToday;
            info.IsSkipToOwnPage = this.IsSkipToOwnPage;
            return info;
        }
    }

    public static class OwnerVSRankingExt
    {
        public static string ToName(this OwnerVSRankingPageInfo.FilterType type)
        {
            // Every filter value falls to the default case, so all of them show the normal-type
            // label.
            switch (type) {
                default:
                    return Localization.instance["OWNERVS_RANKING_TYPE_NORMAL"];
            }
        }
    }
}
