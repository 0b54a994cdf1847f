namespace SydaTia.Game
{
    /// <summary>
    /// A reward shown in the reward popup, paid a second time once its double ad was watched.
    /// </summary>
    public interface IGetPropertyHolder
    {
        void OnDouble();
    }
}
