/*
 * Builds the quiz top view: it fills the quiz list with one item per category of the quiz
 * currently selected on Screen_Quiz, appends a notes item and sets the title. It also picks a
 * secretary message and pose from the clear state of enabled quizzes and categories. Init wires
 * the select button's target and function name, so that button works only after Init has run past
 * the title check. Choosing another quiz through the select dialog writes the new ID back to
 * Screen_Quiz and asks it to rebuild the top view.
 */
using PELDETRO;
using UnityEngine;

public class View_QuizTop : MCView {
	public static int m_quizID;
	
	public View_QuizTop() {}
	
	protected override void OnDestroy() {
		base.OnDestroy();
	}

	public void Init() {
		InitInternalLabel();
		InitInternalButton();

		var quiz = PELDETRO.Net.YTSParams.GetQuizTitleInfo(Screen_Quiz.SharedInstance.quizID);
		if(quiz == null) {
			// When no title info exists for the selected ID, the method stops here, leaving the
			// list empty and the select button unwired.
			return;
		}

		//秘書
		var messageKey = GetSecretaryMessageKey(quiz.quiz_type);
		// Keys 0 to 4 each map to their own localized message; keys 2 and 3 share pose 2.
		switch(messageKey) {
		case 0:
			Screen_Quiz.SharedInstance.SetSecretaryMessage(Localization.instance["QUIZ_SECRETARY_TOP_0"]);
			Screen_Quiz.SharedInstance.SetSecretaryPose(1);
			break;
		case 1:
			Screen_Quiz.SharedInstance.SetSecretaryMessage(Localization.instance["QUIZ_SECRETARY_TOP_1"]);
			Screen_Quiz.SharedInstance.SetSecretaryPose(5);
			break;
		case 2:
			Screen_Quiz.SharedInstance.SetSecretaryMessage(Localization.instance["QUIZ_SECRETARY_TOP_2"]);
			Screen_Quiz.SharedInstance.SetSecretaryPose(2);
			break;
		case 3:
			Screen_Quiz.SharedInstance.SetSecretaryMessage(Localization.instance["QUIZ_SECRETARY_TOP_3"]);
			Screen_Quiz.SharedInstance.SetSecretaryPose(2);
			break;
		case 4:
			Screen_Quiz.SharedInstance.SetSecretaryMessage(Localization.instance["QUIZ_SECRETARY_TOP_4"]);
			Screen_Quiz.SharedInstance.SetSecretaryPose(3);
			break;
		}

		//クイズ一覧
		var list = transform.Find("QuizList/grid").GetComponent<UIList>();
		var category = PELDETRO.Net.YTSParams.GetQuizCategoryList(Screen_Quiz.SharedInstance.quizID);
		for(int i = 0; i < category.Length; ++i) {
			var listItem = list.CreateItem( Resources.Load("_Quiz/ListItem_QuizTitle") as GameObject );
			var SkillListItem = listItem.gameObject.AddComponent<ListItem_QuizCategory>();
			SkillListItem.Init(category[i]);
		}

		var listNotesItem = list.CreateItem( Resources.Load("_Quiz/ListItem_QuizNotes") as GameObject );

		list.Reposition(true);
		//タイトル
		Labels["PGM_QuizTitle"].text = quiz.quiz_text;
		
		Buttons["SkillSortButton"].target = this.gameObject;
		Buttons["SkillSortButton"].functionName = "DidTapSelect";
	}
	
	//クイズを選ぶ
	void DidTapSelect() {
		
		var asset = (Resources.Load("_Quiz/Dialog_QuizSelect") as GameObject);
		var child = MCUIManager.CreateChild(this.gameObject, asset);
		var dialog = child.AddComponent<Dialog_QuizSelect>();
		// The dialog's callback swaps the selected quiz on Screen_Quiz and rebuilds the top view
		// there instead of changing this one in place.
		dialog.Init((quizId) => {
			Screen_Quiz.SharedInstance.quizID = quizId;
			Screen_Quiz.SharedInstance.ViewCreateTop();
		});
	}
	
	//1:全カテゴリクリア
	//2:類似クイズ全クリア
	//3:通常クイズ全クリア
	//4:すべてクリア
	int GetSecretaryMessageKey(int type) {
		// Both flags start true and are cleared only by enabled, unfinished quizzes, so when there
		// are no such quizzes the result is 4; type 0 quizzes count toward the guess flag, and
		// every other type counts toward the quiz flag.
		bool isAllClearGuess = true;
		bool isAllClearQuiz = true;
		
		var controls = YTSApp.SharedInstance.ParamManager.GetParam<PELDETRO.Net.Tm_quiz_control>().items;
		foreach(var control in controls) {
			if(!Screen_Quiz.SharedInstance.IsQuizIDEnable(control.quiz_id)) {
				continue;
			}
			if(Screen_Quiz.SharedInstance.IsQuizAllClear(control.quiz_id)) {
				continue;
			}
			if(control.quiz_type == 0) {
				isAllClearGuess = false;
			} else {
				isAllClearQuiz = false;
			}
		}
		if(isAllClearGuess && isAllClearQuiz) {
			return 4;
		}
		
		if(type == 0) {
			if(isAllClearGuess) {
				return 2;
			}
		} else {
			if(isAllClearQuiz) {
				return 3;
			}
		}
		
		// Reached only when the current kind still has unfinished quizzes; any fully cleared
		// category in the whole table, from any quiz, returns 1.
		var categories = YTSApp.SharedInstance.ParamManager.GetParam<PELDETRO.Net.Tm_quiz_category_list>().items;
		foreach(var category in categories) {
			if(Screen_Quiz.SharedInstance.IsCategoryAllClear(category.quiz_id, category.category_id)) {
				return 1;
			}
		}
		return 0;
	}
}
