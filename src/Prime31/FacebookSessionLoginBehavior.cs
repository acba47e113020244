/*
 * Three login behaviors in Prime31; SSO_ONLY is 0, so default.
 */
namespace Prime31
{
	public enum FacebookSessionLoginBehavior
	{
		SSO_ONLY,
		SSO_WITH_FALLBACK,
		SUPPRESS_SSO
	}
}
