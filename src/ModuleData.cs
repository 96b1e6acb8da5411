public class ModuleData {
}
