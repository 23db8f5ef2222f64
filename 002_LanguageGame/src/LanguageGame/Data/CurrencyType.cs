namespace LanguageGame.Data
{
    /// <summary>
    /// Specifies the currency type used either for earning a reward,
    /// or buying something.
    /// </summary>
    public enum CurrencyType
    {
        /// <summary>
        /// Gold is 0, so an unset currency reads as Gold.
        /// </summary>
        Gold,
        Gem
    }
}
