/*
 * Wraps one icon control record for the my-page screen and answers whether the icon shows and
 * which badges it carries. The icon's visibility and each badge use a start/end pair checked
 * inclusively against server time. A pair of zeros means always shown for the icon itself, but
 * never shown for a badge. The secretary-wish icon additionally needs a pending reward or an
 * unfinished quest.
 */
using System;
using PELDETRO.Net;

namespace PELDETRO.MyPage
{
	public class MyPageIconData
	{
		private Net.Tm_icon_control_list m_data;

		public MyPageIconData(Net.Tm_icon_control_list data)
		{
			this.m_data = data;
		}
		
		private MyPageIconData(){ }

		public MyPageIconType Type
		{
			get
			{
				// The icon_id number is cast directly, so it must match the MyPageIconType values.
				return (MyPageIconType)this.m_data.icon_id;
			}
		}

		public bool IsDisp
		{
			get
			{
                if (this.Type == MyPageIconType.SecretaryWish)
                {
                    // An is_impossible value of zero or below allows display. Because of
                    // short-circuiting, the reward and quest checks run only after the period
                    // check passes.
                    return (this.m_data.is_impossible <= 0 && this.IsPeriodOfDisp && (
                            PELDETRO.SecretaryWish.SecretaryWishHelper.IsExistReward
                            || PELDETRO.SecretaryWish.SecretaryWishHelper.IsExistNotAchievedQuest));
                }
                else
                {
                    return (this.m_data.is_impossible <= 0 && this.IsPeriodOfDisp);
                }
			}
		}

		private bool IsPeriodOfDisp
		{
			get
			{
				// Zero at both ends means no period limit. A single zero end is still compared as
				// a number, so start 0 with a nonzero end shows the icon from the beginning up to
				// that end.
				if (this.m_data.start_day == 0 && this.m_data.end_day == 0)
				{
					return true;
				}
				var now = YTSNetManager.SharedInstance.ServerTime;
				return (this.m_data.start_day <= now && now <= this.m_data.end_day);
			}
		}

		public int ViewPriority
		{
			get
			{
				return this.m_data.view_priority;
			}
		}

		public bool IsDispTemplateBadge
		{
			get
			{
                // Any one active badge condition is enough.
                return IsDispTemplateBadgeOfNew || IsDispTemplateBadgeOfSale || IsDispTemplateBadgeOfEvent;
			}
		}
		/// <summary>
		/// 新バッジ表示条件
		/// </summary>
		public bool IsDispTemplateBadgeOfNew
		{
			get
			{
                // Unlike IsPeriodOfDisp, an unset pair here means no badge.
                if (this.m_data.start_day_new == 0 && this.m_data.end_day_new == 0)
                {
                    return false;
                }
				var now = YTSNetManager.SharedInstance.ServerTime;
				return (this.m_data.start_day_new <= now && now <= this.m_data.end_day_new);
			}
		}
		/// <summary>
		/// セール時バッジ表示条件
		/// </summary>
		public bool IsDispTemplateBadgeOfSale
		{
			get
			{
                if (this.m_data.start_day_sale == 0 && this.m_data.end_day_sale == 0)
                {
                    return false;
                }

				var now = YTSNetManager.SharedInstance.ServerTime;
				return (this.m_data.start_day_sale <= now && now <= this.m_data.end_day_sale);
			}
		}
		/// <summary>
		/// イベント開催時バッジ表示条件
		/// </summary>
		public bool IsDispTemplateBadgeOfEvent
		{
			get
			{
                if (this.m_data.start_day_event == 0 && this.m_data.end_day_event == 0)
                {
                    return false;
                }
				var now = YTSNetManager.SharedInstance.ServerTime;
				return (this.m_data.start_day_event <= now && now <= this.m_data.end_day_event);
			}
		}
	}
}
