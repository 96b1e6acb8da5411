using strange.extensions.mediation.impl;

public class WeaponSecondary_View : View {
}
