/// <summary>
/// Base of the data services whose files live in the controls folder.
/// </summary>
public abstract class ServiceCtrlBaseExt : ServiceBaseExt {
    protected const string FOLDER = "controls";
}
