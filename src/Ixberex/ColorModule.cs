namespace Ixberex
{
    /// <summary>
    /// Start-up hook of the colour settings; no file of the game reads a colour from it.
    /// </summary>
    public class ColorModule : TSingleton<ColorModule>
    {
        public void Init()
        {
            Log.i("ColorModule: Init");
        }
    }
}
