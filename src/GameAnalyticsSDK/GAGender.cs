namespace GameAnalyticsSDK
{
	/// <summary>
	/// GA gender.
	/// </summary>
	public enum GAGender
	{
		/// <summary>
		/// Zero is not a member, so an unset value holds neither gender.
		/// </summary>
		Male = 1,
		Female = 2
	}
}
