/// <summary>
/// Settings holder for digit count, decimals, divisor and suffix; the divisor defaults to 1.
/// </summary>
public class msTextFormat
{
	public byte digits;
	public byte decimals;
	public double divisor = 1;
	public string suffix = "";

	public msTextFormat()
	{
	}
}
