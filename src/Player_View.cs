using strange.extensions.mediation.impl;

public class Player_View : View {
}
