/// <summary>
/// Two queue modes: Flush is 0 and the default, Add 1.
/// </summary>
public enum TTSQueueMode
{
	Flush,
	Add
}
