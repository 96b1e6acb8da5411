public interface IPickerUp {
}
