public interface IPlayer_Model {
}
