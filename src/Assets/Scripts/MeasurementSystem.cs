/// <summary>
/// Three measurement systems; Metric is the zero value an unset field holds.
/// </summary>
public enum MeasurementSystem
{
	Metric, ImperialDecimal, ImperialFractal
}
