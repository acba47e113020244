/// <summary>
/// Two country fields, valued 0 and 1 in declaration order.
/// </summary>
public enum CountryISO
{
	Country_Name,
	Code_Alpha2
}
