public interface IModuleFactors {
}
