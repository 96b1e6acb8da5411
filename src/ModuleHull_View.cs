using strange.extensions.mediation.impl;

public class ModuleHull_View : View {
}
