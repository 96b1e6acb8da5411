public class SavedModule {
}
