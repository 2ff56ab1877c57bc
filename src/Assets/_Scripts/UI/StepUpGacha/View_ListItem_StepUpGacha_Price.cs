/*
 * Fills the price row: the regular gacha price always, and the first-use price only when the
 * PriceFirst prefab's extra label exists.
 */
namespace PELDETRO.StepUpGacha
{
	public class View_ListItem_StepUpGacha_Price : MCView
	{
		public void Init(StepUpGachaData data)
		{
			InitInternalLabel();

			Labels["PGM_YC_Price1"].text = data.UseGachaYC.ToString();
			if (Labels.ContainsKey("PGM_YC_Price2"))
			{
				Labels["PGM_YC_Price2"].text = data.FirstUseYC.ToString();
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
		}
	}
}
