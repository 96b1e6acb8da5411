using System.Collections.ObjectModel;
using Unlockables;
using CodeControl;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lists text-log buttons. A button is enabled only when the log is unlocked, or when all logs are
/// found.
/// </summary>
public class LogsMenu : SubmenuBase {
	[SerializeField] Transform _btnsParent;
	[SerializeField] TextLogViewer _logViewer;

	ScrollBarMgr _btnScroll;

	protected override string kObj {
		get {
			return LangObjs.MENU_LOGS;
		}
	}

	protected override Transform[] layoutsToRebuild {
		get {
			return new Transform[]{_btnsParent};
		}
	}

	[Inject(UnlockCat.TEXT)] public IUnlockablesMgr _txtMgr { get; set;}
	[Inject] public IUnlockMgr _uMgr { get; set; }

	protected override void Start () {
		base.Start ();

				
		_btnScroll = _btnsParent.GetComponent<ScrollBarMgr>();
		 
		ReadOnlyCollection<IUnlockable> txts = _txtMgr.unlockables;

		// When every log is found, each button is unlocked without checking individually.
		bool showAll = ((ITextLogMgr)_txtMgr).allLogsFound;

		bool[] foundLogs = new bool[txts.Count];
		for(int i = 0; i < foundLogs.Length; i++){
			foundLogs[i] = showAll || _uMgr.IsUnlocked(UnlockCat.TEXT,txts[i].guid);
		}
		
		// One button is made per log except the last. Button i opens log i but is labelled i+1.
		for(int i = 0; i < txts.Count-1; i++){
			int index = i;
			MenuButtonElement btn = SetupButton (style.btn, () => {
				ShowLog(index);
			}, _btnsParent, kObj, "log_button",null,null,new string[]{(i+1).ToString()});

			btn.onSelect.AddListener(()=>{
				_btnScroll.ScrollToChild(btn.transform);
			});

			// Enablement uses the found flag of the next log (i+1). The length check keeps i+1
			// inside the array.
			btn.interactable = showAll || (i < foundLogs.Length-1 && foundLogs[i+1]);
		}

		PostLayout();		
	}

	void ShowLog(int i) {
		_logViewer.SetLog(((ITextLogMgr)_txtMgr).GetLog(i));
	}

}
