using strange.extensions.mediation.impl;

public class WeaponTrajectory_View : View {
}
