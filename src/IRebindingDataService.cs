/// <summary>
/// Where the control rebindings are kept between runs.
/// </summary>
public interface IRebindingDataService {
}
