/*
 * Combat messages: done, back, item or target selection, lose and win.
 */
namespace LanguageGame
{
    enum CombatMessage
    {
        Done,
        Back,
        SelectItem,
        SelectTarget,
        Lose,
        Win
    }
}
