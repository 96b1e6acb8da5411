using strange.extensions.mediation.impl;

public class AIChassis_View : View {
}
