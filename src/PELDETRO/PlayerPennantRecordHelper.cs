/*
 * Sends a request for a player's pennant card info, built from either of two card types as three
 * parallel comma-separated lists. Both public overloads turn the array into id, index and
 * created-time strings in the same element order. They then pass these to the private overload,
 * which fills the request and reports success to the callback as a bool.
 */
using System;
using System.Linq;
using PELDETRO.Net;

namespace PELDETRO
{
    public class PlayerPennantRecordHelper
    {
        public static void Request(int playerID, OwnPlayerCard[] cardArray, Action<bool> didConnect)
        {
            var idCsv = string.Join(",", Array.ConvertAll(cardArray, card => card.ID.ToString()));
            var indexCsv = string.Join(",", Array.ConvertAll(cardArray, card => card.Index.ToString()));
            var createTimeCsv = string.Join(",", Array.ConvertAll(cardArray, card => card.CreatedTime.ToString()));
            Request(playerID, idCsv, indexCsv, createTimeCsv, didConnect);
        }
        
        public static void Request(int playerID, RocCard[] cardArray, Action<bool> didConnect)
        {
            // Sorts the caller's array in place by PositionId so all three lists follow position
            // order, and the caller keeps the reordered array; e.g. ids 7,3 at positions 2,1 give
            // "3,7".
            Array.Sort(cardArray, (x, y) => x.PositionId.CompareTo(y.PositionId));
            
            var idCsv = string.Join(",", Array.ConvertAll(cardArray, card => card.CardId.ToString()));
            var indexCsv = string.Join(",", Array.ConvertAll(cardArray, card => card.CardIndex.ToString()));
            var createTimeCsv = string.Join(",", Array.ConvertAll(cardArray, card => card.CreatedDatetime.ToString()));
            Request(playerID, idCsv, indexCsv, createTimeCsv, didConnect);
        }

        private static void Request(int playerID, string idArray, string indexArray, string createTimeArray, Action<bool> didConnect)
        {
            var req = NetCommand.REQ_API_GET_PENNANT_CARD_INFO.ToRequest() as ReqApiGetPennantCardInfo;
            req.target_player_id = playerID;
            req.card_id_csv = idArray;
            req.card_index_csv = indexArray;
            req.created_datetime_csv = createTimeArray;
            
            // The callback gets true only when the response is not an error; with a null callback
            // the request is still sent and the result is dropped.
            req.ConnectToServer(res => 
            {
                if ( null != didConnect )
                {
                    didConnect( res.IsError == false );
                }
            });
        }
    }
}
