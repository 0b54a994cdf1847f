namespace SydaTia.Game
{
    /// <summary>
    /// Names of the rows of the const table that the code queries through TDConstTable.
    /// </summary>
    public enum ConstType
    {
        SOUND_MAINBGM = 0,
        SOUND_DEFAULT_BUTTON = 1,
    }
}
