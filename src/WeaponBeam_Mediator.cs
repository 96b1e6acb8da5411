/// <summary>
/// Keeps one beam at the weapon: it starts with fire, scans every frame that fire is held, its
/// cost and damage by that frame's time, and ends when fire is released or the ammo runs out.
/// </summary>
public class WeaponBeam_Mediator : ModuleWeapon_Mediator {
    [Inject]
    public WeaponBeam_View view { get; set; }

    private PrjBeam_View _beam;
    private bool _firing;

    protected override bool isDiscrete { get { return false; } }

    protected override Projectile_View Shot(float dT) {
        if (_beam == null) {
            _beam = (PrjBeam_View)Instantiate(view.projectile, transform);
        }
        if (!_firing) {
            _firing = true;
            _beam.OnStartFire();
        }
        _beam.dT = dT;
        return _beam;
    }

    protected override void EndFire() {
        if (_firing) {
            _firing = false;
            _beam.OnEndFire();
        }
    }
}
