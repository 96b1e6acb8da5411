public class ModuleFactors : IModuleFactors {
}
