public interface IAIInterface {
}
