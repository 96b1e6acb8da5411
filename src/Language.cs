/// <summary>
/// Game languages; None until one is chosen.
/// </summary>
public enum Language {
    None,
    EN,
    FR,
    DE,
    RU
}
