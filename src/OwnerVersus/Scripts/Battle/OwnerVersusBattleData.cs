/*
 * Holds the battle screen's shared state and passes requests on through events. StartVersus hands
 * its end callback to the WillAttackEvent handler. The will-use methods change the shared ItemList
 * and then raise DidChangeWillUseItemsEvent with that same list, so handlers can read its current
 * contents. OpenCloseRecoverMenu forwards its flag to WillOpenCloseRecoverMenuEvent. ToUsePoint
 * maps an attack type to the points the attack costs.
 */
namespace PELDETRO.OwnerVersus
{
    public class OwnerVersusBattleData
    {
        public OwnerVersusBattleData()
        {
            ItemList = new OwnerVersusBattleItemList();
        }

        //event
        public event System.Action<System.Action<bool>>     WillAttackEvent;
        public event System.Action<OwnerVersusBattleItemList> DidChangeWillUseItemsEvent;
        public event System.Action<bool>                    WillOpenCloseRecoverMenuEvent;

        public enum BattleViewType
        {
            Digest,             //ダイジェスト画面
            ScoreBoard,         //スコアボード画面
            Result,             //リザルト画面
        }

        //variable
        public BattleViewType Viewtype                      { get; set; }
        public OwnerVersusBattleItemList ItemList            { get; private set; }
        public OwnerVersusAttackType AttackType               { get; set; }

        /// <summary>
        /// With no WillAttackEvent handler, didEnd runs at once with false. Otherwise the handler
        /// receives didEnd and is responsible for calling it.
        /// </summary>
        public void StartVersus(System.Action<bool> didEnd)
        {
            if (WillAttackEvent != null)
                WillAttackEvent.Invoke(didEnd);
            else
                didEnd.Invoke(false);
        }

        public void AddWillUseItem(OwnerVersusRecoverItem item)
        {
            ItemList.AddItem(item);

            if(DidChangeWillUseItemsEvent != null)
                DidChangeWillUseItemsEvent.Invoke(ItemList);
        }

        public void AddWillUseCheerPoint()
        {
            // Raises the cheer count and also queues a recover item with this fixed ID.
            // GetWillRecoveryOwnerVsPoint therefore adds 1 for the count plus that item's
            // Value0/100. OwnerVersusRecoverItem gives this ID priority 1000.
            int RecoveryCheerId = 536871057;
            ItemList.AddUseCheerPoint();
            ItemList.AddItem(new OwnerVersusRecoverItem(RecoveryCheerId));
            
            if(DidChangeWillUseItemsEvent != null)
                DidChangeWillUseItemsEvent.Invoke(ItemList);
        }
        
        public void ClearWillUseItems()
        {
            ItemList.Clear();

            if(DidChangeWillUseItemsEvent != null)
                DidChangeWillUseItemsEvent.Invoke(ItemList);
        }

        public void OpenCloseRecoverMenu(bool bOpen)
        {
            if(WillOpenCloseRecoverMenuEvent != null)
                WillOpenCloseRecoverMenuEvent.Invoke(bOpen);
        }
    }
    
    public static class OwnerVersusBattleData_Ex{
        /// <summary>attackType変換支援</summary>
        /// <param name="attackType"></param>
        /// <returns></returns>
        public static int ToUsePoint(this OwnerVersusAttackType attackType)
        {
            switch(attackType){
                case OwnerVersusAttackType.NormalPower: return 1;
                case OwnerVersusAttackType.FullPower: return 3;
            }

            // Attack types other than the two above also cost 1. These values equal the
            // OwnerVersusBattleDefine constants but are not read from them.
            return 1;			
        }
    }
}
