/*
 * Holds static lookup data for OSMD tempo and pitch handling: format descriptions for two addon
 * strings, a tempo table keyed by TempoEnum, an octave offset and the ordered pitch values.
 */
namespace PianoApp.Models.OSMD
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Newtonsoft.Json;

    public static class OSMDHelper
    {
        // <addon>: tempoExpression[<frame count=uint>, <tempo=int>, <textvalue=string>]
        static readonly string[] addons = new string[] {"tempoExpression[<frame count=uint>, <tempo=int>, <textvalue=string>]"};

        // <addon>: tempoChangesGeneral[<0=instant1=gradual>, <tempo=int>, <true/false meaning rit:true/accel:false>, <time=int>]
        static readonly string[] tempoChangesGeneral = new string[] {"tempoChangesGeneral[<0=instant1=gradual>, <tempo=int>, <true/false meaning rit:true/accel:false>, <time=int>]"};

        static Dictionary<TempoEnum, string[]> TempoEnums = new Dictionary<TempoEnum, string[]>
        {
        };

        const int octXmlDiff = 3;

        /// <summary>
        /// Every NoteEnum value except the first, in the order Enum.GetValues returns them, which
        /// is sorted by underlying value.
        /// </summary>
        static readonly IList<NoteEnum> pitchEnumValues = ((NoteEnum[])Enum.GetValues(typeof(NoteEnum))).Skip(1).ToList();
    }
}
