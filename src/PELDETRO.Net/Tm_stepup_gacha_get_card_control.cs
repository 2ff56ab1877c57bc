/*
 * Wraps the step-up gacha card table, passing the raw array to MsgPackHelper.ParseArrayList to
 * fill items.
 */
namespace PELDETRO.Net
{
	public class Tm_stepup_gacha_get_card_control : IMsgPack
	{
		public Tm_stepup_gacha_get_card_control_list[] items;

		public Tm_stepup_gacha_get_card_control()
		{
		}

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_stepup_gacha_get_card_control_list>(obj);
		}
	}
}
