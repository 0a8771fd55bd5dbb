/*
 * Pairs a player event type with the tick at which it happened, as one timed entry.
 */
namespace Replay
{
    public enum PlayerEventType
    {
        ATTACK = 0,
        JUMP = 1,
        SHIELDEND = 2,
        FURYSTART = 3,
        FURYEND = 4,
        DASH = 5,
        INCREASERNG = 6,
        HIDE = 7,
        SKILL = 8,
        GETDAMAGE = 9,
        DIE = 10,
        GLIDESTART = 11,
        GLIDEEND = 12,

        /// <summary>
        /// __MAX__ takes the value 13, one past GLIDEEND, the last real event type.
        /// </summary>
        __MAX__
    }

    public struct PlayerEvent
    {
        public float fEventTick;
        public PlayerEventType eEventType;
    }
}
