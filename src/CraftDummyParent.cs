public class CraftDummyParent {
}
