/*
 * Shows a map legend for one player. SetupInput makes the item input toggle the legend, but only
 * while mapOpen is set. SetupPlayer hides all key icons and shows each one as that player picks up
 * a key of its colour. OnActivateMap labels the zoom and move controls from the player's map zoom
 * setting.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SL0;
using strange.extensions.signal.impl;
using strange.extensions.injector.api;
using strange.extensions.mediation.impl;


using RadarNotifySignal = RadarNotifySignal<UnityEngine.Rigidbody, UnityEngine.Vector3, float>;


public class GuiMapLegend : View {


	[Inject(SInput.bMAP_ZOOM)]
	public ISetting<Dictionary<PlayerID, bool>> _mapZoom							{ get; set; }

	/// ==== INJECT
	[Inject] public IInjectionBinder _injectionBinder								{ get; set; }

	/// <summary>
	/// This is null until the first labelling, so the first comparison with a real setting always
	/// differs.
	/// </summary>
	private bool? _lastMapZoom;

	[SerializeField] GameObject _legend;
	[SerializeField] LangText _zoomCtrls, _moveCtrls;
	[SerializeField] Image _blueKey, _yellowKey, _redKey;

	IInputReader _input;

	public void SetupInput(IInputReader input) {
		_input = input;
		_input.onItem.AddListener(OnToggleLegend);
	}

	PlayerID _playerID;
	public void SetupPlayer(IPlayer_Mediator p) {
		_playerID = p.playerID;

		_blueKey.enabled = false;
		_redKey.enabled = false;
		_yellowKey.enabled = false;

		// Raise key UI
		p.onPickupKey.AddListener(OnKey);
		
		OnActivateMap();
	}

	public void OnActivateMap() {
		// Skipped until a player is set; then it labels on the first run and relabels only when the
		// zoom setting has changed since.
		if (_mapZoom != null && _playerID != default(PlayerID) && _mapZoom.val[_playerID] != _lastMapZoom)
		{
			_lastMapZoom = _mapZoom.val[_playerID];

			// With zoom on, the MoveZ axis zooms and the fire buttons move; otherwise the two
			// swap.
			if (_lastMapZoom == true) {
				_zoomCtrls.Set(LangObjs.MAP, "zoom_axis", new string[] { "[MoveZ]" });
				_moveCtrls.Set(LangObjs.MAP, "move_fire", new string[] { "[Fire1]", "[Fire2]" });
			} else {
				_zoomCtrls.Set(LangObjs.MAP, "zoom_fire", new string[] { "[Fire1]", "[Fire2]" });
				_moveCtrls.Set(LangObjs.MAP, "move_axis", new string[] { "[MoveZ]" });
			}
		}

	}

	public bool mapOpen;
	void OnToggleLegend(InputEvent evt) {
		if (mapOpen)
			_legend.SetActive(!_legend.activeSelf);
	}

	void OnKey(DoorKey key, Transform t) {
		// Colours other than these three leave the icons unchanged.
		switch (key.colour) {
		case DoorKeyColour.BLUE: 	_blueKey.enabled = true; break;
		case DoorKeyColour.YELLOW: _yellowKey.enabled = true; break;
		case DoorKeyColour.RED: _redKey.enabled = true; break;
		}
	}
}
