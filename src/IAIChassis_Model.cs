public interface IAIChassis_Model {
}
