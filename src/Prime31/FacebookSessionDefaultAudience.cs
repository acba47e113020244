/*
 * Four audience levels in Prime31; None is 0, the enum's default.
 */
namespace Prime31
{
	public enum FacebookSessionDefaultAudience
	{
		None,
		OnlyMe,
		Friends,
		Everyone
	}
}
