namespace PELDETRO.Config.Notification
{
    public enum NotificationSettingType
    {
        /// <summary>
        /// Values are implicit: ActionPoint 0 through UpdateSchedule 6.
        /// </summary>
        ActionPoint,       //アクションポイント回復
        GamePoint,         //ゲームポイント回復(レイド)
        OwnerVsPoint,      //ゲームポイント回復(オーナバーサス)
        ReliefRequest,     //応援通知
        FoundSupportItem,  //サポートアイテム発見通知
        OpenPennant,       //ペナント公開
        UpdateSchedule     //スケジュール変更
    };        
}
