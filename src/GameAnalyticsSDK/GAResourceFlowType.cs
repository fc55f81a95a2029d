/*
 * Resource flow direction, Source = 1 or Sink = 2; no member has value zero.
 */
namespace GameAnalyticsSDK
{
	public enum GAResourceFlowType
	{
		Source = 1,
		Sink = 2
	}
}
