public class FlightModel : IFlightModel {
}
