/*
 * Delegate type for handlers that take no arguments and return nothing.
 */
namespace LanguageGame
{
    public delegate void BackPressed();
}
