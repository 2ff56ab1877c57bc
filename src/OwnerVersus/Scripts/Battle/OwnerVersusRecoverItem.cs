/*
 * A recover item whose use priority is chosen from its ID when it is constructed.
 */
namespace PELDETRO.OwnerVersus
{
	public class OwnerVersusRecoverItem:Item
	{
		public int UsePriority;
		
        public OwnerVersusRecoverItem(int id) : base(id)
        {
			SetPriority();
        }

		private void SetPriority()
		{
			// IDs not listed here leave UsePriority at its default of 0. The last case is the ID
			// that AddWillUseCheerPoint queues.
			switch (ID) {
				case 536870919:
					UsePriority = 1;
					break;
				case 536870920:
					UsePriority = 10;
					break;
				case 536870921:
					UsePriority = 100;
					break;
				case 536871057:
					UsePriority = 1000;
					break;
				default:
					break;
			}
		}
	}
}
