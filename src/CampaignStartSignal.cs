using strange.extensions.signal.impl;

/// <summary>
/// Starts a campaign with the players' spawn data (T); the flag is sent by the main menu as false.
/// </summary>
public class CampaignStartSignal<T> : Signal<T, bool> { }
