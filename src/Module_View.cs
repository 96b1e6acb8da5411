using strange.extensions.mediation.impl;

/// <summary>
/// Base of the module views; each kind of module gives its type.
/// </summary>
public abstract class Module_View : View, IModule_View {
    public abstract ModuleType moduleType { get; }
}
