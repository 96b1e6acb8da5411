using strange.extensions.mediation.impl;

public class Player_Mediator : Mediator, IPlayer_Mediator {
    [Inject]
    public Player_View view { get; set; }

    public void PostGenerate() {
    }
}
