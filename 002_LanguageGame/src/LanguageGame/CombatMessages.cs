namespace LanguageGame
{
    enum CombatMessages
    {
        Done,
        Cancel,
        NeedsItem,
        NeedsTarget,
        PlayerDead,
        MonstersDead
    }
}
