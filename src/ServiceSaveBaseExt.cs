/// <summary>
/// Base of the data services whose files live in the save folder.
/// </summary>
public abstract class ServiceSaveBaseExt : ServiceBaseExt {
    protected const string FOLDER = "save";
}
