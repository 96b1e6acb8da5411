// Stands in for Rewired's Controller (input library, not served by any registry): a connected device; the virtual device lists none yet.
namespace Rewired {
    public class Controller { }
}
