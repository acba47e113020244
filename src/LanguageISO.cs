/// <summary>
/// Seven language fields, valued 0 to 6; reordering members changes values.
/// </summary>
public enum LanguageISO
{
	English_Name,
	Native_Name,
	ISO_639_1,
	ISO_639_2T,
	ISO_639_2B,
	ISO_639_3,
	ISO_639_6
}
