/*
 * Collects the new team's hometown, fan team, team name and owner name into a StartEditData,
 * starting from random values. Hometown and fan team come from scroll-list dialogs whose close
 * handlers store the picked item's id; the two names come from text inputs whose submit handlers
 * copy the text and color it by length. The next button validates the fields in a fixed order and
 * shows the first error in a dialog; when all pass it opens a confirm dialog whose result goes to
 * the callback set by init. Buttons are disabled while a dialog is open.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

//スタート編集部員作成画面
public class Screen_StartEdit_TeamInfo : MCView
{
    public GameObject DialogScrollPrefab;
    public GameObject DialogConfirmPrefab;

    public UISysFontInput TeamNameInput;
    public UISysFontInput OwnerNameInput;

    System.Action<StartEditData> m_didTapNext;
    StartEditData m_editData;

    void Start()
    {
        InitInternalLabel();
        InitInternalButton();
        InitInternalSprite();

        // Created before DidTapRandomButton, which writes into it.
        m_editData = new StartEditData();

        //案内役
        MCUIManager.CreateChild(gameObject, Resources.Load("_StartEdit/View_StartEdit_Secretary") as GameObject)
            .GetComponent<View_DialogTapClose>();

        // Fills every field with a random value so the form starts filled in.
        DidTapRandomButton();
    }

    void Update()
    {
        // Shows the input background while either name field has focus.
        Sprites["InputBack"].enabled = OwnerNameInput.selected || TeamNameInput.selected;
    }

    public void init(System.Action<StartEditData> didTapNext)
    {
        m_didTapNext = didTapNext;
    }

    #region UI Events

    void DidTapHome()
    {
        var dialog = MCUIManager.CreateChild(
            transform.parent.gameObject, DialogScrollPrefab).GetComponent<Dialog_StartEdit_ScrollList>();
        dialog.Init(DidCloseHomeDialog, Localization.instance["SEDIT_DIALOG_0"]);
        // The dialog gets the current hometown id; buttons are enabled again in
        // DidCloseHomeDialog.
        dialog.InitDispHomeList(m_editData.HometownId);
        IsEnableButton = false;
    }

    void DidCloseHomeDialog(GameObject selectedObject = null)
    {
        IsEnableButton = true;
        // A null object means the dialog closed without a choice, so the current value is kept.
        if (selectedObject != null)
        {
            var homeId = selectedObject.GetComponent<ListItem_StartEditHometown>().HometownId;
            DidSelectHomeTown(homeId);
        }
    }

    void DidSelectHomeTown(int homeId)
    {
        var homeNameData = PELDETRO.Net.YTSParams.GetHometownName(homeId);
        Labels["PGM_HomeTown_Text"].text = homeNameData.hometown_name;
        // Stores the id from the looked-up data rather than homeId itself; the label takes the
        // valid color only for a valid id and is not reset otherwise.
        m_editData.HometownId = homeNameData.hometown_id;

        if (m_editData.HometownId != StartEditData.INVALID_ID)
        {
            Labels["PGM_HomeTown_Text"].color = ClientDefine.VALID_EDIT_COLOR;
        }
    }

    void DidTapFan()
    {
        var dialog = MCUIManager.CreateChild(
            transform.parent.gameObject, DialogScrollPrefab).GetComponent<Dialog_StartEdit_ScrollList>();
        dialog.Init(DidCloseFanTeamDialog, Localization.instance["SEDIT_DIALOG_1"]);
        dialog.InitDispFanTeamList(m_editData.FanTeamId);
        IsEnableButton = false;
    }

    void DidCloseFanTeamDialog(GameObject selectedObject = null)
    {
        IsEnableButton = true;
        if (selectedObject != null)
        {
            var teamId = selectedObject.GetComponent<ListItem_StartEditOfficialTeam>().TeamId;
            DidSelectFanTeam(teamId);
        }
    }

    void DidSelectFanTeam(int teamId)
    {
        Labels["PGM_FunTeam_Text"].text = TeamIDExt.GetName(teamId);
        m_editData.FanTeamId = (int)teamId;

        if (m_editData.FanTeamId != StartEditData.INVALID_ID)
        {
            Labels["PGM_FunTeam_Text"].color = ClientDefine.VALID_EDIT_COLOR;
        }
    }

    void DidTapOwnerName()
    {
        OwnerNameInput.selected = true;
    }

    void DidSubmitOwnerName()
    {
        m_editData.OwnerName = OwnerNameInput.text;
        // Names under two characters show in the invalid color, e.g. "A" is invalid and "AB"
        // valid; the value is stored either way and rejected later in DidTapNextButton.
        OwnerNameInput.label.color = m_editData.OwnerName.Length < 2
                                        ? ClientDefine.INVALID_EDIT_COLOR
                                        : ClientDefine.VALID_EDIT_COLOR;
    }

    void DidTapTeamName()
    {
        TeamNameInput.selected = true;
    }

    void DidSubmitTeamName()
    {
        m_editData.TeamName = TeamNameInput.text;
        TeamNameInput.label.color = m_editData.TeamName.Length < 2
                                        ? ClientDefine.INVALID_EDIT_COLOR
                                        : ClientDefine.VALID_EDIT_COLOR;
    }

    void DidTapRandomButton()
    {
        // Each random value goes through the same select or submit handler as user input, so the
        // data and the label colors stay in step.
        DidSelectHomeTown(StartEditHelper.GetRandomHomeTown());

        OwnerNameInput.text = StartEditHelper.GetRandomOwnerName();
        DidSubmitOwnerName();

        TeamNameInput.text = StartEditHelper.GetRandomTeamName();
        DidSubmitTeamName();

        DidSelectFanTeam(StartEditHelper.GetRandomFanTeam());
    }

    void DidTapNextButton()
    {
        // Every error branch enables the buttons again when its dialog closes; on the confirm path
        // that is left to DidCloseConfirmDialog.
        IsEnableButton = false;

        if (m_editData.HometownId == StartEditData.INVALID_ID)
        {
            CommonDialogFactory.CreateSystemWithClose().Init(Localization.instance["SEDIT_ERROR_TEXT_0"], () =>
            {
                IsEnableButton = true;
            });
            return;
        }

        // Empty and short names are rejected before IsNgWord, which reads the first and last
        // character and needs a non-empty string.
        if (m_editData.TeamName.Length == 0)
        {
            CommonDialogFactory.CreateSystemWithClose().Init(Localization.instance["SEDIT_ERROR_TEXT_1"], () =>
            {
                IsEnableButton = true;
            });
            return;
        }

        if (m_editData.TeamName.Length < 2)
        {
            CommonDialogFactory.CreateSystemWithClose().Init(Localization.instance["SEDIT_ERROR_TEXT_2"], () =>
            {
                IsEnableButton = true;
            });
            return;
        }

        if (StartEditHelper.IsNgWord(m_editData.TeamName))
        {
            CommonDialogFactory.CreateSystemWithClose().Init(Localization.instance["SEDIT_ERROR_TEXT_3"],
            () =>
            {
                IsEnableButton = true;
            });
            return;
        }

        if (m_editData.OwnerName.Length == 0)
        {
            CommonDialogFactory.CreateSystemWithClose().Init(Localization.instance["SEDIT_ERROR_TEXT_4"], () =>
            {
                IsEnableButton = true;
            });
            return;
        }

        if (m_editData.OwnerName.Length < 2)
        {
            CommonDialogFactory.CreateSystemWithClose().Init(Localization.instance["SEDIT_ERROR_TEXT_5"], () =>
            {
                IsEnableButton = true;
            });
            return;
        }

        if (StartEditHelper.IsNgWord(m_editData.OwnerName))
        {
            CommonDialogFactory.CreateSystemWithClose().Init(Localization.instance["SEDIT_ERROR_TEXT_6"], () =>
            {
                IsEnableButton = true;
            });
            return;
        }

        if (m_editData.FanTeamId == StartEditData.INVALID_ID)
        {
            CommonDialogFactory.CreateSystemWithClose().Init(Localization.instance["SEDIT_ERROR_TEXT_7"], () =>
            {
                IsEnableButton = true;
            });
            return;
        }

        var dialog = MCUIManager.CreateChild(
            transform.parent.gameObject, DialogConfirmPrefab).GetComponent<Dialog_StartEdit_Confirm>();
        // The confirm dialog reports back a StartEditData, or null when the user backs out.
        dialog.Init(m_editData, DidCloseConfirmDialog);
    }

    void DidCloseConfirmDialog(StartEditData data)
    {
        if (data == null)
        {
            IsEnableButton = true;
            return;
        }
        // Buttons stay disabled because the controller replaces this screen next; init must have
        // been called before this point.
        m_didTapNext(data);
    }

    #endregion

    /// <summary>
    /// True when both ids are set and both names are 2 to 12 characters long inclusive; e.g. a
    /// 13-character team name gives false.
    /// </summary>
    bool IsUnlockNextButton()
    {
        return m_editData.FanTeamId != StartEditData.INVALID_ID
            && m_editData.HometownId != StartEditData.INVALID_ID
            && m_editData.OwnerName.Length >= 2
            && m_editData.OwnerName.Length <= 12
            && m_editData.TeamName.Length >= 2
            && m_editData.TeamName.Length <= 12;
    }
}
