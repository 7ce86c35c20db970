/*
 * Declares one failure data type per social gaming action: authentication, reporting achievements,
 * loading achievements and reporting scores. Each only passes its message to the base, so
 * receivers tell the failures apart by type.
 */
namespace Schach_und_Matt
{
	public class CSocialGamingAuthFailedData : CSocialGamingActionFailed
	{
		public CSocialGamingAuthFailedData( string msg )
			:base(msg)
		{}
	}
	
	public class CSocialGamingReportAchievementFailedData : CSocialGamingActionFailed
	{
		public CSocialGamingReportAchievementFailedData( string msg )
			:base(msg)
		{}
	}
	
	public class CSocialGamingLoadAchievementsFailedData : CSocialGamingActionFailed
	{
		public CSocialGamingLoadAchievementsFailedData( string msg )
			:base(msg)
		{}
	}
	
	public class CSocialGamingReportScoreFailedData : CSocialGamingActionFailed
	{
		public CSocialGamingReportScoreFailedData( string msg )
			:base(msg)
		{}
	}
}
