namespace RalleNix.Miscellaneous
{
    /// <summary>
    /// This class just has a build constants.
    /// </summary>
    public class BuildConstants
    {
        /************************** Build Constants *********************/
        public const int BuildNumber = 55;
    }
}
