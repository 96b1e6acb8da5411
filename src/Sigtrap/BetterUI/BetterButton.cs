/*
 * BetterSelectable-derived button that fires onClick on a left-button pointer click or a submit
 * event, but only while active and interactable. On submit it also shows the pressed state and
 * starts a coroutine that returns to the current state after the fade duration.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.EventSystems;
using System.Collections;

namespace Sigtrap.BetterUI{
	public class BetterButton : BetterSelectable, ISubmitHandler, IPointerClickHandler {
		[FormerlySerializedAs("onClick")]
		[SerializeField]
		private Button.ButtonClickedEvent m_OnClick = new Button.ButtonClickedEvent();

		protected BetterButton(){}

		public Button.ButtonClickedEvent onClick
		{
			get { return m_OnClick; }
			set { m_OnClick = value; }
		}

		private void Press()
		{
			if (!IsActive() || !IsInteractable())
				return;

			m_OnClick.Invoke();
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left)
				return;

			Press();
		}

		public virtual void OnSubmit(BaseEventData eventData)
		{
			Press();

			// if we get set disabled during the press
			// don't run the coroutine.
			if (!IsActive() || !IsInteractable())
				return;

			// Submit has no pointer release to end the pressed look, so OnFinishSubmit waits
			// colors.fadeDuration of unscaled time before restoring currentSelectionState.
			DoStateTransition(SelectionState.Pressed, false);
			StartCoroutine(OnFinishSubmit());
		}

		private IEnumerator OnFinishSubmit()
		{
			var fadeTime = colors.fadeDuration;
			var elapsedTime = 0f;

			while (elapsedTime < fadeTime)
			{
				elapsedTime += Time.unscaledDeltaTime;
				yield return null;
			}

			DoStateTransition(currentSelectionState, false);
		}
	}
}
