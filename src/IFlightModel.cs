public interface IFlightModel {
}
