/*
 * Lets the player change home ground, favourite team, team name and owner name, where any field
 * whose bit is set in the stored update flag is locked against further edits. A working copy in
 * EditPlayerData starts from the user's stored static info. Init must run first: it builds the
 * button, sprite and label lookups that the other methods index by key, then resets the copy,
 * disables every confirm button and shows the current values. List dialogs and input fields write
 * candidate values into the copy and enable a field's confirm button only when the value is valid
 * and differs from the stored one. Confirm buttons open Dialog_DataChangeConfirm with the copy; on
 * completion UpdateDisp re-reads the stored info and DidChangeTeamName is raised.
 */
using UnityEngine;
using System;

using PELDETRO;
using PELDETRO.Net;


/// <summary>
/// Working copy of the four editable values; the constructor seeds it from the stored info, so
/// untouched fields keep their current values when the whole object is handed to the confirm
/// dialog.
/// </summary>
public class EditPlayerData
{
    public string OwnerName { get; set; }
    public string TeamName { get; set; }
    public int FunTeamID { get; set; }
    public int HomeID { get; set; }

    public EditPlayerData()
    {
        this.Reset();
    }

    /// <summary>
    /// Re-seeds every field from the user's static info and discards any unconfirmed edits;
    /// UpdateDisp calls it after a confirmed change so the copy matches the new stored values.
    /// </summary>
    public void Reset()
    {
        var info = YTSApp.SharedInstance.MyUser.Info.Static;
        this.HomeID = info.HomeGroundId;
        this.FunTeamID = info.FunTeamId;
        this.TeamName = info.TeamName;
        this.OwnerName = info.OwnerName;
    }

    /// <summary>
    /// Maps a field type to the text for its pending value: home and favourite team IDs go through
    /// their name lookups, names are returned as typed, and any other type yields an empty string.
    /// </summary>
    public string GetDispStr(EditPlayerInfoType type)
    {
        switch (type)
        {
            case EditPlayerInfoType.Home:
                return YTSParams.GetHometownName(this.HomeID).hometown_name;
            case EditPlayerInfoType.TeamName:
                return this.TeamName;
            case EditPlayerInfoType.OwnerName:
                return this.OwnerName;
            case EditPlayerInfoType.FunTeam:
                return TeamIDExt.GetName(this.FunTeamID);
            default:
                break;
        }

        return string.Empty;
    }
}

public class View_Config_DataChange : MCView
{
	/// <summary>
	/// Raised after any confirmed change from InitConfirmDialog, whichever field it was, not only
	/// the team name.
	/// </summary>
	public Action DidChangeTeamName = null;

	/// <summary>
	/// Indexed by (int)EditPlayerInfoType, so the array order must follow the enum values; a
	/// field's mask is activated once that field has been changed.
	/// </summary>
	public GameObject[]			MaskArray;
	public GameObject           DialogScrollPrefab;
	public GameObject           DialogConfirmPrefab;

    public UISysFontInput       TeamNameInput;
    public UISysFontInput       OwnerNameInput;

    EditPlayerData editPlayerData;
    /// <summary>
    /// Set at the end of Init; Update reads the Sprites lookup, which exists only after
    /// InitInternalSprite has run.
    /// </summary>
    bool isInit = false;

    /// <summary>
    /// One saved confirm-button state per EditPlayerInfoType value, in enumeration order, kept
    /// while a list dialog is open; the four slots match the four types GetBitMask handles.
    /// </summary>
    bool[] isEnableArr = new bool[4];

    protected override void OnDestroy()
    {
        // Drops the listener so the view no longer holds it once destroyed.
        this.DidChangeTeamName = null;
        base.OnDestroy();
    }

	// Update is called once per frame
	void Update () 
	{
		if( !isInit )
		{
			return;
		}
        // The shared input background is shown while either name field has focus.
        Sprites["InputBack"].enabled = this.OwnerNameInput.selected || this.TeamNameInput.selected;
	}

    public void Init()
    {
        // The lookups must be built before anything below reads Buttons, Sprites or Labels by key.
        this.InitInternalButton();
		this.InitInternalSprite();
		this.InitInternalLabel();

        this.editPlayerData = new EditPlayerData();
        this.DisableConfirmButtonAll();
        this.ReflectCurrentPlayerInfoToDisp();
        this.UpdateEditableStateAll();

		isInit = true;
    }

    /// <summary>
    /// Shows the stored values, not the working copy; after Init or UpdateDisp both hold the same
    /// values, so display and copy agree.
    /// </summary>
    void ReflectCurrentPlayerInfoToDisp()
    {
        var info = YTSApp.SharedInstance.MyUser.Info.Static;
		Labels["PGM_HomeTown_Text"].text = YTSParams.GetHometownName(info.HomeGroundId).hometown_name;
		Labels["PGM_FunTeam_Text"].text  = TeamIDExt.GetName(info.FunTeamId);

		TeamNameInput.text = info.TeamName;
		OwnerNameInput.text = info.OwnerName;
    }

    void UpdateEditableStateAll( )
    {
        int updateFlag = YTSApp.SharedInstance.MyUser.Info.Static.PlayerInfoUpdateFlag;

        foreach (EditPlayerInfoType type in System.Enum.GetValues(typeof(EditPlayerInfoType)))
        {
            this.UpdateEditableState(type);
        }
    }

	void UpdateEditableState( EditPlayerInfoType type )
	{
        bool isEdited = this.IsEdited(type);
        // A changed field gets its mask activated and the edited status text.
        this.MaskArray[(int)type].SetActive(isEdited);

        // Example: (int)type 0 gives "PGM_text01", pairing with "Confirm1Button" from
        // SetEnableConfirmButton.
        string disableKey = string.Format("PGM_text{0:D2}", ((int)type) + 1);

        this.Labels[disableKey].text = isEdited ? Localization.instance["CONFIG_PLAYER_INFO_EDITED"]: Localization.instance["CONFIG_PLAYER_INFO_UNEDITED"];
	}

    /// <summary>
    /// Every field starts unconfirmable until a valid new value is entered.
    /// </summary>
    void DisableConfirmButtonAll()
    {
        foreach (EditPlayerInfoType type in System.Enum.GetValues(typeof(EditPlayerInfoType)))
        {
            this.SetEnableConfirmButton(type, false);
        }
    }

    void SetEnableConfirmButton(EditPlayerInfoType type, bool isEnabled)
    {
        string buttonKey = string.Format("Confirm{0}Button", ((int)type) + 1);
        this.Buttons[buttonKey].SetEnable(isEnabled);
	}

    // Home
    void DidTapHome()
    {
        // A field whose update bit is already set cannot be edited again, so no dialog opens.
        if (this.IsEdited(EditPlayerInfoType.Home))
        {
            return;
        }
        // Confirm states are saved before the view's buttons are switched off for the dialog, and
        // DidCloseHomeDialog restores them, so a pending valid edit in another field stays
        // confirmable.
        this.StoreEditableStateAll();
        this.IsEnableButton = false;
		var go = MCUIManager.CreateChild(this.transform.parent.gameObject, this.DialogScrollPrefab);
		var dialog = go.GetComponent<Dialog_StartEdit_ScrollList>();
		dialog.Init(DidCloseHomeDialog, Localization.instance["SEDIT_DIALOG_0"]);
		// Passes the pending home ID from the working copy, not the stored one.
		dialog.InitDispHomeList( this.editPlayerData.HomeID );
    }

	void DidCloseHomeDialog( GameObject selectedObject = null )
	{
        this.IsEnableButton = true;
        this.RestoreEditableStateAll();

		// A null selection means the dialog closed without a choice; the copy and confirm state
		// stay as they were.
		if( null == selectedObject )
		{
			return;
		}

		ListItem_StartEditHometown item = selectedObject.GetComponent<ListItem_StartEditHometown>();

        // The choice is kept in the copy and shown even when it equals the stored home; only the
        // confirm button depends on it differing.
        this.editPlayerData.HomeID = item.HometownId;
        if (!this.IsValidHomeID(this.editPlayerData.HomeID))
        {
            Labels["PGM_HomeTown_Text"].text = YTSParams.GetHometownName(this.editPlayerData.HomeID).hometown_name;
            this.SetEnableConfirmButton(EditPlayerInfoType.Home, false);
            return;
        }
        
        Labels["PGM_HomeTown_Text"].text = YTSParams.GetHometownName(this.editPlayerData.HomeID).hometown_name;
        this.SetEnableConfirmButton(EditPlayerInfoType.Home, true);
	}

    bool IsValidHomeID(int homeID)
    {
        // Valid here means different from the stored home ground, so reselecting the current one
        // leaves confirm disabled.
        return homeID != YTSApp.SharedInstance.MyUser.Info.Static.HomeGroundId;
    }
    
    // FanTeam
    void DidTapFunTeam()
    {
        if (this.IsEdited(EditPlayerInfoType.FunTeam))
        {
            return;
        }
        this.StoreEditableStateAll();
        this.IsEnableButton = false;
		var go = MCUIManager.CreateChild(this.transform.parent.gameObject, this.DialogScrollPrefab);
		var dialog = go.GetComponent<Dialog_StartEdit_ScrollList>();
		dialog.Init(DidCloseFanTeamDialog, Localization.instance["SEDIT_DIALOG_1"]);
		dialog.InitDispFanTeamList( this.editPlayerData.FunTeamID );
    }

	void DidCloseFanTeamDialog( GameObject selectedObject = null )
	{
        this.IsEnableButton = true;
        this.RestoreEditableStateAll();

		if( null == selectedObject )
		{
			return;
		}

		ListItem_StartEditOfficialTeam item = selectedObject.GetComponent<ListItem_StartEditOfficialTeam>();

        // Same flow as the home dialog: the pick is kept and displayed, and confirm is enabled
        // only if it differs from the stored favourite team.
        this.editPlayerData.FunTeamID = item.TeamId;
        if (!this.IsValidFanTeam(this.editPlayerData.FunTeamID))
        {
            Labels["PGM_FunTeam_Text"].text = TeamIDExt.GetName(this.editPlayerData.FunTeamID);
            this.SetEnableConfirmButton(EditPlayerInfoType.FunTeam, false);
            return;
        }
        
        Labels["PGM_FunTeam_Text"].text = TeamIDExt.GetName(this.editPlayerData.FunTeamID);
        this.SetEnableConfirmButton(EditPlayerInfoType.FunTeam, true);
    }

    bool IsValidFanTeam(int funTeamID)
    {
        return funTeamID != YTSApp.SharedInstance.MyUser.Info.Static.FunTeamId;
    }

    void DidTapOwnerName()
    {
        if (this.IsEdited(EditPlayerInfoType.OwnerName))
        {
            return;
        }
        // Focusing the field starts typing; the value is checked later in DidSubmitOwnerName.
        OwnerNameInput.selected = true;
    }

    void DidSubmitOwnerName()
    {
        // Text shorter than two characters is coloured invalid; e.g. "A" gets INVALID_EDIT_COLOR
        // and "AB" gets VALID_EDIT_COLOR.
        OwnerNameInput.label.color = (OwnerNameInput.text.Length < 2) ? ClientDefine.INVALID_EDIT_COLOR : ClientDefine.VALID_EDIT_COLOR;

        string ownerName = OwnerNameInput.text;
        // The text is stored before validation, so an invalid name also sits in the working copy.
        this.editPlayerData.OwnerName = ownerName;
        
        // Checks run in the order empty, shorter than two, NG word, unchanged, and the first match
        // decides; for the first three the confirm button is disabled in the error dialog's close
        // callback, not at once.
        if (ownerName.Length == 0)
        {
            CommonDialogFactory.CreateSystemWithClose().Init(Localization.instance["SEDIT_ERROR_TEXT_4"], () =>
            {
                this.SetEnableConfirmButton(EditPlayerInfoType.OwnerName, false);
            });
            return;
        }
        if (ownerName.Length < 2)
        {
            CommonDialogFactory.CreateSystemWithClose().Init(Localization.instance["SEDIT_ERROR_TEXT_5"], () =>
            {
                this.SetEnableConfirmButton(EditPlayerInfoType.OwnerName, false);
            });
            return;
        }
        if (StartEditHelper.IsNgWord(ownerName))
        {
            CommonDialogFactory.CreateSystemWithClose().Init(Localization.instance["SEDIT_ERROR_TEXT_6"], () =>
            {
                this.SetEnableConfirmButton(EditPlayerInfoType.OwnerName, false);
            });
            return;
        }

        // An unchanged name shows no error but cannot be confirmed.
        if( this.IsSameOwnerName(ownerName))
        {
            this.SetEnableConfirmButton(EditPlayerInfoType.OwnerName, false);
            return;
        }

        this.SetEnableConfirmButton(EditPlayerInfoType.OwnerName, true);
    }

    bool IsSameOwnerName(string ownerName)
    {
        return ownerName == YTSApp.SharedInstance.MyUser.Info.Static.OwnerName;
    }

    void DidTapTeamName()
    {
        if (this.IsEdited(EditPlayerInfoType.TeamName))
        {
            return;
        }
        TeamNameInput.selected = true;
    }

    void DidSubmitTeamName()
    {
        var labelName = TeamNameInput.label;

        // Same rules as the owner name with SEDIT_ERROR_TEXT_1 to 3; bValidLength is true when the
        // text is too short.
        bool bValidLength = (TeamNameInput.text.Length < 2);
		labelName.color = bValidLength ? ClientDefine.INVALID_EDIT_COLOR : ClientDefine.VALID_EDIT_COLOR;

        string teamName = TeamNameInput.text;
        this.editPlayerData.TeamName = teamName;
        if (teamName.Length == 0)
        {
            CommonDialogFactory.CreateSystemWithClose().Init(Localization.instance["SEDIT_ERROR_TEXT_1"], () =>
            {
                this.SetEnableConfirmButton(EditPlayerInfoType.TeamName, false);
            });
            return;
        }
        if (teamName.Length < 2)
        {
            CommonDialogFactory.CreateSystemWithClose().Init(Localization.instance["SEDIT_ERROR_TEXT_2"], () =>
            {
                this.SetEnableConfirmButton(EditPlayerInfoType.TeamName, false);
            });
            return;
        }
        if (StartEditHelper.IsNgWord(teamName))
        {
            CommonDialogFactory.CreateSystemWithClose().Init(Localization.instance["SEDIT_ERROR_TEXT_3"], () =>
            {
                this.SetEnableConfirmButton(EditPlayerInfoType.TeamName, false);
            });
            return;
        }

        if( this.IsSameTeamName(teamName) )
        {
            this.SetEnableConfirmButton(EditPlayerInfoType.TeamName, false);
            return;
        }

        this.SetEnableConfirmButton(EditPlayerInfoType.TeamName, true);
    }

    bool IsSameTeamName(string teamName)
    {
        return teamName == YTSApp.SharedInstance.MyUser.Info.Static.TeamName;
    }
    
    
    void DidTapEditOwnerName()
    {
        this.InitConfirmDialog(EditPlayerInfoType.OwnerName);
    }

    void DidTapEditTeamName()
    {
        this.InitConfirmDialog(EditPlayerInfoType.TeamName);
    }

    void DidTapEditFunTeam()
    {
        this.InitConfirmDialog(EditPlayerInfoType.FunTeam);
    }

    void DidTapEditHome()
    {
        this.InitConfirmDialog(EditPlayerInfoType.Home);
    }

    void InitConfirmDialog(EditPlayerInfoType type)
    {
        // Instantiated without a parent, unlike the list dialogs that are created under this
        // view's parent.
        GameObject instance = (GameObject)Instantiate(DialogConfirmPrefab);
        var dialog = instance.GetComponent<Dialog_DataChangeConfirm>();
        // On completion the display and copy are rebuilt from the stored user info before the
        // listener is notified; the last argument is passed as null.
        dialog.Init(type, this.editPlayerData, () =>
        {
            this.UpdateDisp();
            if (this.DidChangeTeamName != null)
            {
                this.DidChangeTeamName();
            }
        }, null); 
    }

    void DidTapReturn()
    {
        Destroy(this.gameObject);
    }

    bool IsEdited(EditPlayerInfoType type)
    {
        int playerInfoUpdateFlag = YTSApp.SharedInstance.MyUser.Info.Static.PlayerInfoUpdateFlag;
        // Example: flag 5 (binary 0101) has bits 1 and 4 set, so Home and OwnerName count as
        // edited while FunTeam (2) and TeamName (8) do not.
        return (playerInfoUpdateFlag & GetBitMask(type)) > 0;
    }

    int GetBitMask(EditPlayerInfoType type)
    {
        switch (type)
        {
            case EditPlayerInfoType.Home:
                return 1;
            case EditPlayerInfoType.TeamName:
                return 8;
            case EditPlayerInfoType.OwnerName:
                return 4;
            case EditPlayerInfoType.FunTeam:
                return 2;
            default:
                return -1;
        }
    }

    /// <summary>
    /// Repeats Init's steps without rebuilding lookups: discards pending edits, disables all
    /// confirms, shows stored values and refreshes the masks.
    /// </summary>
    private void UpdateDisp()
    {
        this.editPlayerData.Reset();
        this.DisableConfirmButtonAll();
        this.ReflectCurrentPlayerInfoToDisp();
        this.UpdateEditableStateAll();
    }

    void StoreEditableStateAll()
    {
        int cnt = 0;
        foreach (EditPlayerInfoType type in System.Enum.GetValues(typeof(EditPlayerInfoType)))
        {
            string buttonKey = string.Format("Confirm{0}Button", ((int)type) + 1);
            // Filled in the same enumeration order that RestoreEditableStateAll reads, which keeps
            // each state paired with its button.
            this.isEnableArr[cnt++] = this.Buttons[buttonKey].GetEnable();
        }
    }

    void RestoreEditableStateAll()
    {
        int cnt = 0;
        foreach (EditPlayerInfoType type in System.Enum.GetValues(typeof(EditPlayerInfoType)))
        {
            string buttonKey = string.Format("Confirm{0}Button", ((int)type) + 1);
            this.Buttons[buttonKey].SetEnable(this.isEnableArr[cnt++]);
        }
    }
}
