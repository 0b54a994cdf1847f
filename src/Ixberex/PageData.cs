namespace Ixberex
{
    /// <summary>
    /// Path settings of pages, the sub views of panels.
    /// </summary>
    public class PageData
    {
        public static string PREFIX_PATH = "Resources/UI/Panels/{0}";
    }
}
