// Stand-in for Commons.Music.Midi MidiEvent: one MIDI event as its status byte and two data bytes, plus the data of a meta event.
namespace Commons.Music.Midi
{
    public partial class MidiEvent
    {
        /// <summary>
        /// The kind of an event: the status byte of a meta event (0xFF), else status &amp; 0xF0.
        /// </summary>
        public enum MidiEventType : byte
        {
            Meta = 0xFF,
        }

        /// <summary>
        /// The type byte of a meta event.
        /// </summary>
        public enum MetaEventType : byte
        {
            SetTempo = 0x51,
        }

        readonly byte[] extraData;
        readonly int extraDataOffset;
        readonly int extraDataLength;

        /// <summary>
        /// A meta event has status 0xFF, its type in <paramref name="msb"/> and its data in
        /// <paramref name="extraData"/>.
        /// </summary>
        public MidiEvent(byte status, byte msb, byte lsb, byte[] extraData, int extraDataOffset, int extraDataLength)
        {
            StatusByte = status;
            Msb = msb;
            Lsb = lsb;
            this.extraData = extraData;
            this.extraDataOffset = extraDataOffset;
            this.extraDataLength = extraDataLength;
        }

        public byte StatusByte { get; }

        public byte Msb { get; }

        public byte Lsb { get; }

        /// <summary>
        /// Number of the track the event was read from.
        /// </summary>
        public int Track { get; internal set; }

        public MidiEventType EventType => (MidiEventType)(StatusByte == 0xFF ? 0xFF : StatusByte & 0xF0);

        public MetaEventType Meta => (MetaEventType)Msb;

        /// <summary>
        /// Microseconds per quarter note of a tempo meta event, from its three data bytes.
        /// </summary>
        public int DecodeTempo()
        {
            if (extraData == null || extraDataLength < 3)
                throw new System.InvalidOperationException("Not a tempo event.");
            return (extraData[extraDataOffset] << 16) + (extraData[extraDataOffset + 1] << 8) + extraData[extraDataOffset + 2];
        }
    }
}
