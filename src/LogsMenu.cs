/*
 * Lists one button per text log from the text unlockables manager. A button stays disabled until
 * its log is unlocked, unless every log has been found. Pressing a button shows that log in the
 * viewer, and selecting one scrolls the list to it.
 */
using System.Collections.ObjectModel;
using Unlockables;
using CodeControl;
using UnityEngine;
using UnityEngine.UI;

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

		// Assumes the TEXT unlockables manager also implements ITextLogMgr. Otherwise the cast
		// throws.
		bool showAll = ((ITextLogMgr)_txtMgr).allLogsFound;

		bool[] foundLogs = new bool[txts.Count];
		for(int i = 0; i < foundLogs.Length; i++){
			foundLogs[i] = showAll || _uMgr.IsUnlocked(UnlockCat.TEXT,txts[i].guid);
		}
		
		// One button is made per log. Button i opens log i and is labelled i+1.
		for(int i = 0; i < txts.Count; i++){
			int index = i;
			MenuButtonElement btn = SetupButton (style.btn, () => {
				ShowLog(index);
			}, _btnsParent, kObj, "log_button",null,null,new string[]{(i+1).ToString()});

			btn.onSelect.AddListener(()=>{
				_btnScroll.ScrollToChild(btn.transform);
			});

			// Locked logs still get a numbered button, only non-interactable, so the numbering
			// always matches log order.
			btn.interactable = showAll || foundLogs[i];
		}

		PostLayout();		
	}

	void ShowLog(int i) {
		_logViewer.SetLog(((ITextLogMgr)_txtMgr).GetLog(i));
	}

}
