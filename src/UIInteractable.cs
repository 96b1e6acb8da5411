using Sigtrap.BetterUI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A menu button: its BetterButton's click and its selection, each first playing the sound the
/// menu hands in, then sent both plain (onBtnClick, onBtnSelect) and with this as sender (onClick,
/// onSelect).
/// </summary>
[RequireComponent(typeof(BetterButton))]
public class UIInteractable : MonoBehaviour, ISelectHandler {
	public class InteractableEvent : UnityEvent<UIInteractable> { }

	[SerializeField] InteractableEvent _onClick = new InteractableEvent();
	[SerializeField] InteractableEvent _onSelect = new InteractableEvent();
	[SerializeField] UnityEvent _onBtnSelect = new UnityEvent();

	BetterButton _btn;
	BetterButton btn {
		get {
			if (_btn == null) { _btn = GetComponent<BetterButton>(); }
			return _btn;
		}
	}

	public UnityAction playBtnClick { get; set; }
	public UnityAction playBtnSelect { get; set; }

	public InteractableEvent onClick { get { return _onClick; } }
	public InteractableEvent onSelect { get { return _onSelect; } }
	public Button.ButtonClickedEvent onBtnClick { get { return btn.onClick; } }
	public UnityEvent onBtnSelect { get { return _onBtnSelect; } }

	public bool interactable {
		get { return btn.interactable; }
		set { btn.interactable = value; }
	}

	void Awake() {
		btn.onClick.AddListener(OnBtnClick);
	}

	void OnBtnClick() {
		if (playBtnClick != null) { playBtnClick(); }
		_onClick.Invoke(this);
	}

	public void OnSelect(BaseEventData eventData) {
		if (playBtnSelect != null) { playBtnSelect(); }
		_onBtnSelect.Invoke();
		_onSelect.Invoke(this);
	}
}
