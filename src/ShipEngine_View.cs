using strange.extensions.mediation.impl;

public class ShipEngine_View : View {
}
