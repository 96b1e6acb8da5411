// Stands in for Rewired's Controller and ControllerType (input library, not served by any registry): a device with its name and kind; the VirtualDevice connects joysticks.
namespace Rewired {
    public enum ControllerType { Keyboard, Mouse, Joystick, Custom }

    public class Controller {
        public string name { get; }
        public ControllerType type { get; }

        public Controller(string name, ControllerType type) {
            this.name = name;
            this.type = type;
        }
    }
}
