/// <summary>
/// Base of the data services whose files live in the settings folder.
/// </summary>
public abstract class ServiceSettingsBaseExt : ServiceBaseExt {
    protected const string FOLDER = "settings";
}
