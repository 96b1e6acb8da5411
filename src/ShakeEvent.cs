/// <summary>
/// The screen shake that goes with a hit; DamageSignal sends it as a nullable value.
/// </summary>
public struct ShakeEvent {
}
