using strange.extensions.mediation.impl;

public class WeaponPrimary_View : View {
}
