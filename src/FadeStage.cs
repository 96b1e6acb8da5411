/// <summary>
/// One stage of a camera fade.
/// </summary>
public class FadeStage {
}
