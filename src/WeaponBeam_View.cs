using strange.extensions.mediation.impl;

public class WeaponBeam_View : View {
}
