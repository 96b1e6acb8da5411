using strange.extensions.mediation.impl;

public class ModuleItem_View : View {
}
