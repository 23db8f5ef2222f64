namespace LanguageGame.Data
{
    /// <summary>
    /// The types of items currently in the game.
    /// </summary>
    public enum ItemType
    {
        /// <summary>
        /// ManaPotion is 0, so an unset item type reads as ManaPotion.
        /// </summary>
        ManaPotion,
        HealthPotion,
        IceScroll,
        TornadoScroll,
        ResurrectionScroll,
        FullResurrectScroll,
        HealingRainScroll,
        DragonFireScroll,
        LightningScroll
    }
}
