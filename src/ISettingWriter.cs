/// <summary>
/// Write face of a Setting.
/// </summary>
public interface ISettingWriter<T> {
    T val { get; set; }
}
