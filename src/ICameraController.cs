public interface ICameraController {
}
