public class Player_Model : IPlayer_Model {
}
