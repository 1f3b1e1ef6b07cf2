/*
 * Message-name constants, each string equal to its own identifier through nameof.
 */
namespace PianoApp.Helpers
{
    /// <summary>
    /// MessagingCenter message names sent by the player.
    /// </summary>
    public static class PlayerMessages
    {
        public const string FileRemoved = nameof(FileRemoved);
        public const string InitialCountingOn = nameof(InitialCountingOn);
        public const string InitialCountingOff = nameof(InitialCountingOff);
        /// <summary>
        /// The underscore is part of the sent string, so a subscriber must match it exactly.
        /// </summary>
        public const string Latency_Changed = nameof(Latency_Changed);
        public const string Record = nameof(Record);
    }
}
