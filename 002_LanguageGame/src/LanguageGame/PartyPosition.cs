namespace LanguageGame
{
    /// <summary>
    /// Describes the position of a character within the party
    /// </summary>
    public enum PartyPosition
    {
        /// <summary>
        /// Top is 0, so an unset position reads as Top.
        /// </summary>
        Top,
        Middle,
        Bottom
    }
}
