/*
 * Progression status values Start, Complete and Fail, numbered from 1, so none is zero.
 */
namespace GameAnalyticsSDK
{
	public enum GAProgressionStatus
	{
		Start = 1,
		Complete = 2,
		Fail = 3,
	}
}
