namespace LanguageGame
{
    /// <summary>
    /// Dictates what to show.
    /// </summary>
    public enum HeaderItemType
    {
        /// <summary>
        /// Gold is 0, so an unset header item shows Gold.
        /// </summary>
        Gold,
        Gems,
        Stars
    }
}
