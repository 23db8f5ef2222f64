namespace LanguageGame
{
    enum ActionMessage
    {
        Done
    }
}
