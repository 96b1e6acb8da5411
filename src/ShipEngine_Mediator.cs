using UnityEngine;

/// <summary>
/// Flies the chassis it is on from the chassis' input, through the flight model at its view's
/// rates, and gives the ship its view's drag, so the ship coasts or stops once thrust stops.
/// While boost is held thrust is boostFactor times stronger and a player's view zooms by boostFov.
/// A player's world camera gets the ship's forward each frame for its turn blur.
/// </summary>
public class ShipEngine_Mediator : Module_Mediator {
    [Inject]
    public ShipEngine_View view { get; set; }
    [Inject]
    public IFlightModel flightModel { get; set; }

    private Rigidbody _body;
    private FovHandler _fov;
    private WorldCam _worldCam;
    // The last frame boost was held in; a mob sends it every frame it boosts, a player until ENDED.
    private int _boostFrame = -2;
    private bool _zoomed;

    private bool boosting { get { return Time.frameCount - _boostFrame <= 1; } }

    protected override void Listen(IInputReader input, bool on) {
        if (on) {
            _body = body;
            _body.drag = view.drag;
            _fov = _body.GetComponentInChildren<FovHandler>(true);
            _worldCam = _body.GetComponentInChildren<WorldCam>(true);
            input.onThrust.AddListener(OnThrust);
            input.onRotate.AddListener(OnRotate);
            input.onBoost.AddListener(OnBoost);
        } else {
            input.onThrust.RemoveListener(OnThrust);
            input.onRotate.RemoveListener(OnRotate);
            input.onBoost.RemoveListener(OnBoost);
            _body = null;
            _fov = null;
            _worldCam = null;
        }
    }

    private void OnThrust(InputThrust thrust) {
        flightModel.Thrust(_body, thrust, view.acceleration * (boosting ? view.boostFactor : 1f));
    }

    private void OnRotate(InputRotate rotate) {
        flightModel.Rotate(_body, rotate, view.turnRate);
    }

    private void OnBoost(InputEvent e) {
        _boostFrame = e.state == InputState.ENDED ? -2 : Time.frameCount;
    }

    private void Update() {
        if (_fov != null && boosting != _zoomed) {
            _zoomed = !_zoomed;
            _fov.ChangeFOV(_zoomed ? view.boostFov : 1f, view.boostFovTime, EaseType.EaseOutCubic);
        }
        if (_worldCam != null) {
            _worldCam.SetMotionBlurShipFwd(_body.transform.forward);
        }
    }
}
