/*
 * Records one pet event as a tick and an event type, and marks the struct for XML serialization
 * under the PetEvent root element.
 */
using System;
using System.Xml.Serialization;

namespace Replay
{
    public enum PetEventType
    {
        ATTACK = 0,
        MAGNET = 1,
        CREATEITEM = 2,

        /// <summary>
        /// __MAX__ is 3, one past the last pet event type.
        /// </summary>
        __MAX__
    }

    [Serializable]
    [XmlRoot("PetEvent")]
    public struct PetEvent
    {
        public float fEventTick;
        public PetEventType eEventType;
    }
}
