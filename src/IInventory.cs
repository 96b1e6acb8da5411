public interface IInventory {
}
