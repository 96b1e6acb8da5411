public interface IModule_Mediator {
    LangKeyData moduleName { get; }
    ModuleType moduleType { get; }
}
