namespace RalleNix.Controls
{
    /// <summary>
    /// The application's own title strip along the top of a form. It draws its Title the way
    /// TitleBar does; Utility.InitializeTitleBarCommandBar hides it where the window caption
    /// shows the title instead.
    /// </summary>
    public class TuxedoTitleBar : TitleBar
    {
    }
}
