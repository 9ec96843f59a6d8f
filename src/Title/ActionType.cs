/*
 * Enumerates three actions, Top, Select and Battle, valued 0 to 2.
 */
namespace Title
{
    public enum ActionType
    {
        Top,
        Select,
        Battle
    }
}
