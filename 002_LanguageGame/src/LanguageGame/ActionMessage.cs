/*
 * Messages for the action flow; Next is the only value.
 */
namespace LanguageGame
{
    enum ActionMessage
    {
        Next
    }
}
