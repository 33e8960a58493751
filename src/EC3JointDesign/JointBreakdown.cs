namespace EC3JointDesign
{
    /// <summary>
    /// How a haunched joint is made up (joint parameters "HaunchPosition" and "HaunchType")
    /// </summary>
    public static class JointBreakdown
    {
        public enum HaunchPosition
        {
            Top = 0
        }

        /// <summary>
        /// No haunch, or a haunch cut from a section (its flange is the section's)
        /// </summary>
        public enum HaunchType
        {
            NoHaunch = 0,
            FlangePlate = 1
        }
    }
}
