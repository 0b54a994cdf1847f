namespace Ixberex
{
    /// <summary>
    /// The gameplay's handle on its sprite sets; sprites themselves are found by ResLoader.FindSprite.
    /// </summary>
    public class SpritesHandler
    {
    }
}
