public class AIChassis_Model : IAIChassis_Model {
}
