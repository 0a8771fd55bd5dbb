/*
 * Chooses between recording events and replaying them; __MAX__ is 2.
 */
namespace Replay
{
    public enum ReplayMode
    {
        RECORD = 0,
        REPLAY = 1,

        __MAX__
    }
}
