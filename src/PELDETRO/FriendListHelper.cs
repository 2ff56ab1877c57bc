/*
 * Static wrappers around the friend API requests, each reporting success to a bool callback as the
 * absence of IsError. For answer and delete requests, certain result codes mean the friend data
 * changed on the server. In those cases the helper refetches the player's own friend list before
 * reporting false, so callers see the failure only after the list is current.
 */
using PELDETRO.Net;
using System;

namespace PELDETRO
{
	/// <summary>
	/// フレンドリスト補助クラス.
	/// </summary>
	public static class FriendListHelper
	{
		/// <summary>プレイヤー自身のフレンドリストをリクエスト.</summary>
		/// <param name="didLoad">コールバック.</param>
		public static void RequestOwnFriendList(Action<bool> didLoad)
		{
			var req=NetCommand.REQ_API_GET_FRIEND_LIST.ToRequest() as ReqApiGetFriendList;
			req.target_player_id=YTSApp.SharedInstance.MyUser.Info.Static.PlayerId;
			req.ConnectToServer((obj)=>
			{
				didLoad(!obj.IsError);
			});
		}

		/// <summary>フレンド申請リクエスト.</summary>
		/// <param name="targetId">ターゲットプレイヤープレイヤーID.</param>
		/// <param name="didLoad">コールバック.</param>
		public static void RequestFriendApplication(int targetId,Action<bool> didLoad)
		{
			var req=NetCommand.REQ_API_FRIEND_APPLICATION.ToRequest() as ReqApiFriendApplication;
			req.target_playerid=targetId;
			req.place=2;	// フレンドリスト画面.
			req.ConnectToServer((obj)=>
			{
				didLoad(!obj.IsError);
			});
		}

		/// <summary>フレンド申請回答promise（承認）.</summary>
		/// <param name="targetId">ターゲットプレイヤープレイヤーID.</param>
		/// <param name="didLoad">コールバック.</param>
		public static void RequestFriendAnswerOk(int targetId,Action<bool> didLoad)
		{
			RequestFriendAnswer(targetId,1,didLoad);
		}

		/// <summary>フレンド申請回答promise（拒否）.</summary>
		/// <param name="targetId">ターゲットプレイヤープレイヤーID.</param>
		/// <param name="didLoad">コールバック.</param>
		public static void RequestFriendAnswerNg(int targetId,Action<bool> didLoad)
		{
			RequestFriendAnswer(targetId,2,didLoad);
		}

		/// <summary>フレンド申請回答promise（引き取り）.</summary>
		/// <param name="targetId">ターゲットプレイヤープレイヤーID.</param>
		/// <param name="didLoad">コールバック.</param>
		public static void RequestFriendAnswerWithdrawal(int targetId,Action<bool> didLoad)
		{
			RequestFriendAnswer(targetId,3,didLoad);
		}

		/// <summary>フレンド申請回答リクエスト.</summary>
		/// <param name="targetId">ターゲットプレイヤープレイヤーID.</param>
		/// <param name="answertype">1：OK　2：NG　3：引取り.</param>
		/// <param name="didLoad">コールバック.</param>
		private static void RequestFriendAnswer(int targetId,int answertype,Action<bool> didLoad)
		{
			var req=NetCommand.REQ_API_FRIEND_ANSWER.ToRequest() as ReqApiFriendAnswer;
			req.target_playerid=targetId;
			req.answer_type=answertype;
			req.ConnectToServer((obj)=>
			{
				// The three listed codes trigger a list reload before false is reported; any other
				// code reports success when there is no error.
				switch(obj.ResultCode)
				{
					// フレンド申請回答結果が変わっていた
					case ServerResultCode.ERR_FRIEND_NOT_NG:
					// フレンド申請回答（承認）DB更新失敗
					case ServerResultCode.ERR_FRIEND_UPDATE_NG:
					// フレンド申請回答（引き取り）結果が変わっていた
					case ServerResultCode.ERR_FRIEND_NOT_WITHDRAWAL:
					{
						ReloadOwnFriendList(false,()=>
						{
							didLoad(false);
						});
						break;
					}
					default:
					{
						didLoad(!obj.IsError);
						break;
					}
				}
			});
		}

		/// <summary>フレンド削除リクエスト.</summary>
		/// <param name="targetId">ターゲットプレイヤープレイヤーID.</param>
		/// <param name="didLoad">コールバック.</param>
		public static void RequestFriendDelete(int targetId,Action<bool> didLoad)
		{
			var req=NetCommand.REQ_API_FRIEND_DELETES.ToRequest() as ReqApiFriendDeletes;
			// A single ID is sent as a one-entry CSV: 123 becomes "123".
			req.playerid_csv=targetId.ToString();
			req.ConnectToServer((obj)=>
			{
				switch(obj.ResultCode)
				{
					// フレンド削除処理失敗（ゼロ件更新発生）.
					case ServerResultCode.ERR_FRIEND_DELETE_NG:
					{
						ReloadOwnFriendList(false,()=>
						{
							didLoad(false);
						});
						break;
					}
					default:
					{
						didLoad(!obj.IsError);
						break;
					}
				}
			});
		}

		/// <summary>フレンドリスト再取得.</summary>
		private static void ReloadOwnFriendList(bool bSuccess,Action didSuccess)
		{
			// Called first with false, it requests the list and calls itself with the result,
			// repeating until a request succeeds. For example, fail, fail, succeed makes three
			// requests and then calls didSuccess.
			if(bSuccess)
			{
				didSuccess();
			}
			else
			{
				RequestOwnFriendList((success)=>
				{
					ReloadOwnFriendList(success,didSuccess);
				});
			}
		}
	}
}
