using strange.extensions.injector.api;

/// <summary>
/// Holds the context's injection binder for code that spawns outside injection.
/// </summary>
public static class SpawnUtil {
    private static IInjectionBinder _binder;

    public static void Inject(IInjectionBinder binder) {
        _binder = binder;
    }
}
