namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Enumeration describing a user's gender.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown is 0, the value a Gender field has before it is assigned.
        /// </summary>
        Unknown = 0,
        Male = 1,
        Female = 2
    };
}
