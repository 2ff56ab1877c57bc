/*
 * Moves the app between scenes, and each public method prepares one screen controller before
 * loading it. Most methods first ask YTSApp whether the resume timeout has fired and return at
 * once if it has, so in that case the didLoad callback is never called. Each method then creates
 * its controller, sets its boot options, and hands a scene name and the controller to
 * GoToSceneAndScreen. When the load succeeds, the completion callback records the new scene in
 * NowScene and then passes the result on to the caller's didLoad. IsLogined is derived from
 * NowScene.
 */
using System;
using UnityEngine;
using PELDETRO;

/// <summary>
/// 各シーン遷移
/// </summary>
public class YTSScreenNavigator : MCScreenNavigator
{
    /// <summary>
    /// Set in Init, so it stays null until the navigator has been initialised.
    /// </summary>
    public static YTSScreenNavigator SharedInstance { get; private set; }
    /// <summary>
    /// Only written inside the completion callbacks on success, so a failed load keeps the previous
    /// scene.
    /// </summary>
    public YTSScene NowScene { get; private set; }
    public bool IsLogined
    {
        get
        {
            // Any scene other than None, Title and Option counts as logged in; for example Mypage
            // gives true and Option gives false.
            return (
                NowScene != YTSScene.None &&
                NowScene != YTSScene.Title &&
                NowScene != YTSScene.Option
                );
        }
    }

    public YTSScreenNavigator()
    {
        // Starts at None, so IsLogined is false until the first successful scene change.
        NowScene = YTSScene.None;
    }

    protected override void Init()
    {
        // Published before base.Init runs, so SharedInstance is already set when the base
        // initialisation runs.
        SharedInstance = this;

        base.Init();
    }

    #region Screens

    /// <summary>
    /// タイトルへ移動
    /// </summary>
    public void GoToSceneTitle( Action<bool> didLoad = null )
    {
        // Called before building the title screen, and this is the only method here that does so.
        Dispose();

        IsDisableFadeOnce = true; // ログアウト画面でフェードさせないために

        TitleSController sc = MCScreenController.Create<TitleSController>();
        // The title scene is loaded without the resume timeout check, so it is reached even after
        // a timeout.
        GoToSceneAndScreen( "title", sc, ( bool bSuccess ) =>
        {
            if ( bSuccess ) {
                NowScene = YTSScene.Title;
            }
            // didLoad is optional here, unlike GoToSceneMypage, which calls it without a null
            // check.
            if ( didLoad != null ) {
                didLoad (bSuccess);
            }
        } );
    }

    /// <summary>
    /// マイページへ移動
    /// </summary>
    public void GoToSceneMypage( Action<bool> didLoad )
    {
        // A timeout returns without calling didLoad, so callers must not rely on the callback
        // always running.
        if ( YTSApp.SharedInstance.CheckResumeTimeout() ) {
            return;
        }

        MypageSController sc = MCScreenController.Create<MypageSController>();
        GoToSceneAndScreen ("mypage", sc, (bool bSuccess) =>
        {
            if (bSuccess)
            {
                NowScene = YTSScene.Mypage;
            }
            didLoad(bSuccess);
        });
    }
    /// <summary>
    /// プレイヤー作成へ移動
    /// </summary>
    public void GoToSceneStartEdit()
    {
        // No timeout check and no callback; the caller cannot observe whether the load succeeded.
        StartEditSController sc = MCScreenController.Create<StartEditSController>();
        GoToSceneAndScreen ("startedit", sc, (bool bSuccess) =>
        {
            if (bSuccess)
            {
                NowScene = YTSScene.StartEdit;
            }
        });
    }

    /// <summary>
    /// チーム編成画面
    /// </summary>
    public TeamEditSController GoToSceneTeamEdit( Action<bool> didLoad = null, TeamEditData.Mode bootMode = TeamEditData.Mode.Fielder )
    {
        if ( YTSApp.SharedInstance.CheckResumeTimeout() ) {
            // Callers get null on timeout and must check for it before using the controller.
            return null;
        }

        TeamEditSController sc = MCScreenController.Create <TeamEditSController>();
        sc.BootMode = bootMode;
        GoToSceneAndScreen ("TeamEdit", sc, (bool bSuccess) =>
        {
            if ( bSuccess ) {
                NowScene = YTSScene.TeamEdit;
            }
            if ( didLoad != null ) {
                didLoad (bSuccess);
            }
        });

        // Returned right after the load is started, before the completion callback has run.
        return sc;
    }
    /// <summary>
    /// 所有選手一覧(カード/スキル/特性編集画面)へ移動
    /// </summary>
    public void GoToScenePlayerList()
    {
        if ( YTSApp.SharedInstance.CheckResumeTimeout() ) {
            return;
        }

        PlayerListSController sc = MCScreenController.Create<PlayerListSController> ();
        GoToSceneAndScreen ("PlayerList", sc, (bool bSuccess) =>
        {
            if ( bSuccess ) {
                NowScene = YTSScene.PlayerList;
            }
        });
    }
    /// <summary>
    /// カード売却画面へ移動
    /// </summary>
    public void GoToSceneCardSell()
    {
        if ( YTSApp.SharedInstance.CheckResumeTimeout() ) {
            return;
        }

        Screen_CardSell_SController sc = MCScreenController.Create<Screen_CardSell_SController> ();
        GoToSceneAndScreen ("cardSell", sc, (bool bSuccess) =>
        {
            if ( bSuccess ) {
                NowScene = YTSScene.CardSell;
            }
        });
    }

    /// <summary>
    /// カード合成画面へ移動
    /// </summary>
	public void GoToCardMix( CardMixData.Mode mode = CardMixData.Mode.MixNormal, Action<bool> didLoad = null, OwnPlayerCard baseCard = null )
	{
		if ( YTSApp.SharedInstance.CheckResumeTimeout() ) {
			return;
		}

		Screen_CardMix_SController sc = MCScreenController.Create<Screen_CardMix_SController> ();
		// Both boot values are set on the controller before the load begins; a null baseCard is
		// passed through as is.
		sc.BootMode = mode;
		sc.BootBaseCard = baseCard;
		GoToSceneAndScreen ("cardMix", sc, (bool bSuccess) =>
		{
			if (bSuccess)
			{
				NowScene = YTSScene.CardMix;
			}
			if ( didLoad != null ) {
				didLoad (bSuccess);
			}
		});
	}

	public void GoToCardMixWithBaseCard( OwnPlayerCard baseCard, System.Action<System.Action<bool>> willBackSceneDelegate )
	{
		if ( YTSApp.SharedInstance.CheckResumeTimeout() ) {
			return;
		}

		Screen_CardMix_SController sc = MCScreenController.Create<Screen_CardMix_SController> ();
		sc.BootMode = CardMixData.Mode.MixNormal;
		sc.BootBaseCard = baseCard;

		// The caller's delegate is stored so that the card mix screen can hand control back; this
		// overload takes no didLoad.
		sc.JumpBackDelegate = willBackSceneDelegate;
		
		GoToSceneAndScreen ("cardMix", sc, (bool bSuccess) =>
		{
			if (bSuccess)
			{
				NowScene = YTSScene.CardMix;
			}
		});
	}

    /// <summary>
    /// スキル合成画面へ移動
    /// </summary>
    public void GoToSkillMix( SkillMixData.Mode mode = SkillMixData.Mode.SkillGrant, Action<bool> didLoad = null )
    {
        if ( YTSApp.SharedInstance.CheckResumeTimeout() ) {
            return;
        }

        Screen_SkillMix_SController sc = MCScreenController.Create<Screen_SkillMix_SController> ();
        sc.BootMode = mode;
        GoToSceneAndScreen ("skillMix", sc, (bool bSuccess) =>
        {
            if (bSuccess)
            {
                NowScene = YTSScene.SkillMix;
            }
            if ( didLoad != null ) {
                didLoad (bSuccess);
            }
        });
    }

    /// <summary>
    /// 所持アイテムへ移動
    /// </summary>
    public void GoToSceneItemList( Action<bool> didLoad )
    {
        if ( YTSApp.SharedInstance.CheckResumeTimeout() ) {
            return;
        }

        ItemListSController sc = MCScreenController.Create <ItemListSController> ();
        GoToSceneAndScreen ("itemList", sc, (bool bSuccess) =>
        {
            if (bSuccess)
            {
                NowScene = YTSScene.ItemLIst;
            }
            didLoad(bSuccess);
        } );
    }

    /// <summary>
    /// プレゼントボックスへ移動
    /// </summary>
    public void GoToScenePresentBox( Action<bool> didLoad )
    {
        if ( YTSApp.SharedInstance.CheckResumeTimeout() ) {
            return;
        }

        PresentBoxSController sc = MCScreenController.Create <PresentBoxSController> ();
        GoToSceneAndScreen ("presentBox", sc, (bool bSuccess) =>
        {
            if (bSuccess)
            {
                NowScene = YTSScene.PresentBox;
            }
            didLoad(bSuccess);
        } );
    }

	/// <summary>
	/// Overload for a controller the caller has already created and configured; it is not created
	/// here.
	/// </summary>
	public void GoToScenePresentBox( PresentBoxSController sc, Action<bool> didLoad )
	{
		if ( YTSApp.SharedInstance.CheckResumeTimeout() ) {
			return;
		}
		
		GoToSceneAndScreen ("presentBox", sc, (bool bSuccess) =>
			{
				if (bSuccess)
				{
					NowScene = YTSScene.PresentBox;
				}
				didLoad(bSuccess);
			} );
	}

    /// <summary>
    /// ユーザページへ移動
    /// </summary>
    public void GoToSceneUserPage( int targetPlayerId, UserType type, UserPageData.Mode mode, Action<Action<bool>> willNextSceneDelegate, Action<bool> didLoad )
    {
        if ( YTSApp.SharedInstance.CheckResumeTimeout() ) {
            return;
        }

        UserPageSController sc = MCScreenController.Create <UserPageSController> ();
        // The current NowScene is passed in before the callback replaces it with UserPage.
        sc.Init( targetPlayerId, type, mode, NowScene );
		// Unlike GoToSceneUserPageSelf, this overload sets the next-scene delegate.
		sc.WillGoNextSceneDelegate = willNextSceneDelegate;
		
		GoToSceneAndScreen ("userPage", sc, (bool bSuccess) =>
			{
				if (bSuccess)
				{
					NowScene = YTSScene.UserPage;
				}
				if ( didLoad != null ) {
					didLoad (bSuccess);
				}
			});
    }

	/// <summary>
	/// ユーザページ(自分自身)へ移動
	/// </summary>
	public void GoToSceneUserPageSelf( UserPageData.Mode mode, Action<bool> didLoad, YTSScene nowScene = YTSScene.None)
	{
		if ( YTSApp.SharedInstance.CheckResumeTimeout() ) {
			return;
		}
		
		// 自分のPlayerIDを取得
		int playerId   = YTSApp.SharedInstance.MyUser.Info.Static.PlayerId;
		// The own page always uses the PC user type.
		UserType type  = UserType.PC;
		
		UserPageSController sc = MCScreenController.Create <UserPageSController> ();

		// None means "use the current scene"; for example passing None while on Mypage gives
		// Mypage, while passing Raid keeps Raid.
		nowScene = (nowScene == YTSScene.None ? NowScene : nowScene);
		sc.Init( playerId, type, mode, nowScene );

		GoToSceneAndScreen ("userPage", sc, (bool bSuccess) =>
			{
				if (bSuccess)
				{
					NowScene = YTSScene.UserPage;
				}
				if ( didLoad != null ) {
					didLoad (bSuccess);
				}
			});
	}

    /// <summary>
    /// ミッションへ移動
    /// </summary>
    public void GoToSceneMission( bool isStartedNewGame, Action<bool> didLoad )
    {
        if ( YTSApp.SharedInstance.CheckResumeTimeout() ) {
            return;
        }

        MissionSController sc = MCScreenController.Create<MissionSController>();
		// Tells the mission screen that a new game has just started.
		sc.IsStartOpend = isStartedNewGame;
		GoToSceneAndScreen( "Mission", sc, ( bool bSuccess ) =>
        {
            if ( bSuccess ) {
                NowScene = YTSScene.Mission;
            }
            didLoad( bSuccess );
        } );
    }

	/// <summary>
	/// ペナントへ移動
	/// </summary>
	public void GoToScenePennant( Action<bool> didLoad )
	{
		if ( YTSApp.SharedInstance.CheckResumeTimeout() ) {
			return;
		}

		PennantSController sc = MCScreenController.Create<PennantSController>();
		GoToSceneAndScreen( "Pennant", sc, ( bool bSuccess ) =>
		{
			if ( bSuccess ) {
				NowScene = YTSScene.Pennant;
			}
			didLoad( bSuccess );
		} );
	}

    /// <summary>
    /// ガチャTOPへ移動
    /// </summary>
    public void GoToSceneGachaTop( Action<bool> didLoad )
    {
		// An active raid control event or a step-up gacha period routes to the gacha top screen,
		// otherwise to the plain scout screen.
		if ( PELDETRO.Net.YTSParams.GetNowRaidCantrolEvent() != null || StepUpGachaHelper.IsStepUpGachaPeriod() )
		{
			// The timeout check happens inside whichever method is chosen, not here.
			GoToSceneGachaTopEX(didLoad);	
		}
		else 
		{
			GoToSceneScout(didLoad);		
		}
    }

	/// <summary>
	/// ガチャTOPへ移動
	/// </summary>
	private void GoToSceneGachaTopEX( Action<bool> didLoad )
	{
		if ( YTSApp.SharedInstance.CheckResumeTimeout() ) {
			return;
		}

		GachaTopSController sc = MCScreenController.Create<GachaTopSController>();
		// The screen is loaded into the "empty" scene, which is shared with several other screens
		// in this class.
		GoToSceneAndScreen( "empty", sc, ( bool bSuccess ) =>
		                   {
			if ( bSuccess ) {
				NowScene = YTSScene.GachaTop;
			}
			didLoad( bSuccess );
		} );
	}


    /// <summary>
    /// ボックス選択ガチャへ移動
    /// </summary>
    public void GoToSceneBoxGacha( Action<bool> didLoad )
    {
        if ( YTSApp.SharedInstance.CheckResumeTimeout() ) {
            return;
        }

        BoxGachaSController sc = MCScreenController.Create<BoxGachaSController>();
        GoToSceneAndScreen( "empty", sc, ( bool bSuccess ) =>
        {
            if ( bSuccess ) {
                NowScene = YTSScene.BoxGacha;
            }
            didLoad( bSuccess );
        } );
    }

    /// <summary>
    /// スカウトガチャへ移動
    /// </summary>
    public void GoToSceneScout( Action<bool> didLoad )
    {
        // 0 is passed as the first view id.
        GoToSceneScout(0 , didLoad);
    }

    /// <summary>
    /// スカウトガチャへ移動
    /// </summary>
    public void GoToSceneScout( int gachaID , Action<bool> didLoad )
    {
        if ( YTSApp.SharedInstance.CheckResumeTimeout() ) {
            return;
        }

        ScoutSController sc = MCScreenController.Create<ScoutSController>();
        // The id is stored on the controller before loading so that the screen can open on that
        // gacha.
        sc.FirstViewID = gachaID;
        GoToSceneAndScreen( "scout", sc, ( bool bSuccess ) =>
        {
            if ( bSuccess ) {
                NowScene = YTSScene.Scout;
            }
            didLoad( bSuccess );
        } );
    }

	/// <summary>
	/// スカウトガチャ(ステップアップ)へ移動
	/// </summary>
	public void GoToSceneStepUpGacha( Action<bool,bool> didLoad )
	{
		// Forwards with a first view id of 0.
		GoToSceneStepUpGacha (0, didLoad);
	}

	/// <summary>
	/// スカウトガチャ(ステップアップ)へ移動
	/// </summary>
	public void GoToSceneStepUpGacha( int firstViewID, Action<bool, bool> didLoad )
	{
		if ( YTSApp.SharedInstance.CheckResumeTimeout() ) {
			return;
		}

		var sc = MCScreenController.Create<StepUpGachaSController>();
		// The controller is initialised with the view id before loading.
		sc.Init( firstViewID );
		GoToSceneAndScreen( "StepUpGacha", sc, ( bool bSuccess ) =>
		{
			if ( bSuccess ) {
				NowScene = YTSScene.StepUpGacha;
			}
			// The second flag is read from the controller after the load completes, not before.
			didLoad( bSuccess, sc.IsExistExpiredRetryRight);
		} );
	}

	/// <summary>
	/// No timeout check; the caller supplies a ready controller and a delegate for going on to the
	/// next scene.
	/// </summary>
	public void GoToSceneSecretScout( SecretScoutSController sc, Action<Action<bool>> willGoNextSceneDelegate )
	{
		// Sets the same flag that the title move sets to skip its fade.
		IsDisableFadeOnce = true;

		sc.WillGoNextSceneDelegate = willGoNextSceneDelegate;
		
		GoToSceneAndScreen ("secretScout", sc, ( bool bSuccess ) =>
			{
				if (bSuccess)
				{
					NowScene = YTSScene.SecretScout;
				}
			});
	}

    /// <summary>
    /// ショップへ移動
    /// </summary>
    public void GoToSceneShop( Action<bool> didLoad = null, ShopData.Mode bootMode = ShopData.Mode.YCShop )
    {
        if ( YTSApp.SharedInstance.CheckResumeTimeout() ) {
            return;
        }

        ShopSController sc = MCScreenController.Create<ShopSController>();
        sc.BootMode = bootMode;
        GoToSceneAndScreen( "shop", sc, ( bool bSuccess ) =>
        {
            if ( bSuccess ) {
                NowScene = YTSScene.Shop;
            }
            if ( didLoad != null ) {
                didLoad( bSuccess );
            }
        } );
    }

    /// <summary>
    /// オプションへ移動
    /// </summary>
	public void GoToSceneOption()
	{
		// No timeout check here; Option is one of the scenes that makes IsLogined false.
		IsDisableFadeOnce = true;

		OptionSController sc = MCScreenController.Create <OptionSController>();
		GoToSceneAndScreen( "empty", sc, ( bool bSuccess ) =>
		{
			if ( bSuccess ) {
				NowScene = YTSScene.Option;
			}
		});
	}

	/// <summary>
	/// コンフィグへ移動
	/// </summary>
	public void GoToSceneConfig()
	{
		// The timeout check runs before the fade flag is set, so a timeout leaves the flag
		// unchanged.
		if ( YTSApp.SharedInstance.CheckResumeTimeout() ) {
			return;
		}

		IsDisableFadeOnce = true;
		ConfigSController sc = MCScreenController.Create <ConfigSController>();
		GoToSceneAndScreen( "empty", sc, ( bool bSuccess ) =>
		{
			if ( bSuccess ) {
				NowScene = YTSScene.Config;
			}
		});
	}

    /// <summary>
    /// ホームタウンへ移動
    /// </summary>
    public void GoToSceneHometown( Action<bool> didLoad )
    {
        if ( YTSApp.SharedInstance.CheckResumeTimeout() ) {
            return;
        }

		HomeTownSController sc = MCScreenController.Create <HomeTownSController>();
		// Loaded into the shared "empty" scene, like the gacha top, option, config and quiz
		// screens.
		GoToSceneAndScreen( "empty", sc, ( bool bSuccess ) =>
        {
            if ( bSuccess ) {
                NowScene = YTSScene.Hometown;
            }
            didLoad( bSuccess );
        } );
    }

	/// <summary>
	/// フレンド一覧へ移動
	/// </summary>
	public void GoToSceneFriendList( Action<bool> didLoad, FriendListData.Mode firstMode = FriendListData.Mode.FriendList )
	{
		if ( YTSApp.SharedInstance.CheckResumeTimeout() ) {
			return;
		}

		FriendListSController sc = MCScreenController.Create <FriendListSController>();
		// The starting tab is set on the controller before the load.
		sc.FirstModeScreen = firstMode;
		GoToSceneAndScreen( "FriendList", sc, ( bool bSuccess ) =>
			{
				if ( bSuccess ) {
					NowScene = YTSScene.FriendList;
				}
				didLoad( bSuccess );
			} );
	}

    /// <summary>
    /// クイズへ移動
    /// </summary>
    public void GoToSceneQuiz( Action<bool> didLoad )
    {
        if ( YTSApp.SharedInstance.CheckResumeTimeout() ) {
            return;
        }

        QuizSController sc = MCScreenController.Create <QuizSController>();
		GoToSceneAndScreen( "empty", sc, ( bool bSuccess ) =>
        {
            if ( bSuccess ) {
                NowScene = YTSScene.Quiz;
            }
            didLoad( bSuccess );
        } );
    }

    /// <summary>
    /// レイドへ移動
    /// </summary>
    public void GoToSceneRaid( Action<bool> didLoad )
    {
        if ( YTSApp.SharedInstance.CheckResumeTimeout() ) {
            return;
        }

		RaidMainSController init = MCScreenController.Create<RaidMainSController>();
		// Hands off to the overload below, which checks the timeout a second time.
		GoToSceneRaid (init, didLoad);
    }

	/// <summary>
	/// Used directly when the caller has already prepared the raid controller.
	/// </summary>
	public void GoToSceneRaid( RaidMainSController sc, Action<bool> didLoad )
	{
		if ( YTSApp.SharedInstance.CheckResumeTimeout() ) {
			return;
		}
	
		GoToSceneAndScreen( "raid", sc, ( bool bSuccess ) =>
			{
				if ( bSuccess ) {
					NowScene = YTSScene.Raid;
				}
				didLoad( bSuccess );
			} );
	}

    /// <summary>
    /// あいさつへ移動
    /// </summary>
    public void GoToSceneSecretaryWish( Action<bool> didLoad )
    {
		if ( YTSApp.SharedInstance.CheckResumeTimeout() ) {
			return;
		}

		SecretaryWishSController sc = MCScreenController.Create<SecretaryWishSController>();
		// Every caller must pass a non-null didLoad, because it is called without a check.
		GoToSceneAndScreen( "secretaryWish", sc, ( bool bSuccess ) =>
		                   {
			if ( bSuccess ) {
				NowScene = YTSScene.SecretaryWish;
			}
			didLoad( bSuccess );
		} );
    }

	/// <summary>
	/// オーナーVSへ移動
	/// </summary>
	public void GoToSceneOwnerVersus( Action<bool> didLoad, PELDETRO.OwnerVersus.OwnerVersusScreen.Mode bootMode = PELDETRO.OwnerVersus.OwnerVersusScreen.Mode.Top )
	{
        // This overload skips the timeout check itself; the overload it calls performs it.
        var init = MCScreenController.Create<OwnerVersusMainSController>();
        init.BootMode = bootMode;
        GoToSceneOwnerVersus(init, didLoad);
	}
    /// <summary>
    /// Takes a controller whose boot mode the caller has already set.
    /// </summary>
    public void GoToSceneOwnerVersus( OwnerVersusMainSController sc, Action<bool> didLoad )
    {
        if ( YTSApp.SharedInstance.CheckResumeTimeout() ) {
            return;
        }
	
        GoToSceneAndScreen( "ownerVersus", sc, ( bool bSuccess ) =>
        {
            if ( bSuccess ) {
                NowScene = YTSScene.OwnerVersus;
            }
            didLoad( bSuccess );
        } );
    }

	/// <summary>
	/// 新規登録へ移動
	/// </summary>
	public void GoToSceneMainRegist( MainLoginRegistSController sc, Action<bool> didLoad )
	{
		// No timeout check, since registration happens before login.
		GoToSceneAndScreen( "empty", sc, ( bool bSuccess ) =>
		{
			if ( bSuccess ) {
                // Success resets NowScene to None, so IsLogined becomes false.
                NowScene = YTSScene.None;
			}
            if ( didLoad != null ) {
                didLoad( bSuccess );
            }
		} );
    }

	/// <summary>
	/// SNS画面へ移動
	/// </summary>
	public void GoToSceneSNS()
	{
		if ( YTSApp.SharedInstance.CheckResumeTimeout() ) {
			return;
		}
		
		// The fade flag is set only after the timeout check has passed.
		IsDisableFadeOnce = true;
		
		SNSSController sc = MCScreenController.Create <SNSSController>();
		GoToSceneAndScreen( "empty", sc, ( bool bSuccess ) =>
			{
			if ( bSuccess ) {
			NowScene = YTSScene.SNS;
			}
		});
	}
	/// <summary>
	/// 招待画面へ移動
	/// </summary>
	public void GoToSceneInvite( Action<bool> didLoad )
	{
		if ( YTSApp.SharedInstance.CheckResumeTimeout() ) {
			return;
		}

		InviteSController sc = MCScreenController.Create <InviteSController>();
		// Loaded into the shared "empty" scene; the timeout check above can skip the callback.
		GoToSceneAndScreen( "empty", sc, ( bool bSuccess ) =>
			{
				if ( bSuccess ) {
					NowScene = YTSScene.Invite;
				}
				didLoad( bSuccess );
			});
	}

    /// <summary>
    /// 超バースト機能へ移動
    /// </summary>
    public void GoToSceneBurstMain( Action<bool> didLoad, PELDETRO.Burst.BurstMainScreen.Mode bootMode = PELDETRO.Burst.BurstMainScreen.Mode.Top )
    {
        // Only sets the boot mode; the overload below performs the timeout check.
        var init = MCScreenController.Create<BurstMainSController>();
        init.BootMode = bootMode;
        GoToSceneBurstMain(init, didLoad);
    }
    /// <summary>
    /// Takes a controller that is already configured, like the raid and owner versus overloads.
    /// </summary>
    public void GoToSceneBurstMain( BurstMainSController sc, Action<bool> didLoad )
    {
        if ( YTSApp.SharedInstance.CheckResumeTimeout() ) {
            return;
        }

        GoToSceneAndScreen( "burstMain", sc, ( bool bSuccess ) =>
        {
            if ( bSuccess ) {
                NowScene = YTSScene.BurstMain;
            }
            didLoad( bSuccess );
        } );
    }

    /// <summary>
    /// 超バーストミッションへ移動
    /// </summary>
    public void GoToSceneBurstChallenge( BurstChallengeSController sc, Action<Action<bool>> willGoNextSceneDelegate )
    {
        // No timeout check; like the secret scout move, it sets the fade flag and stores the
        // next-scene delegate.
        IsDisableFadeOnce = true;

        sc.WillGoNextSceneDelegate = willGoNextSceneDelegate;
		
        // This move has no didLoad; the result is only recorded in NowScene.
        GoToSceneAndScreen ("burstChallenge", sc, ( bool bSuccess ) =>
            {
				if ( bSuccess ) {
					NowScene = YTSScene.BurstChallenge;
				}
            });
    }

    #endregion
}
