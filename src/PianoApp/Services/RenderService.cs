using System.Collections.Generic;
using System.Linq;
using PianoApp.Models;
using SkiaSharp;
using SkiaSharp.Views.Forms;

namespace PianoApp.Services
{
    /// <summary>
    /// Draws notes as bars: from time 0 to the end of the last note across the width, the 88
    /// piano keys up the height with the lowest at the bottom.
    /// </summary>
    public static class RenderService
    {
        private const int Keys = 88;

        public static void RenderMidiTrack(SKCanvas canvas, IEnumerable<MidiNote> notes, float width, float height, SKPaint paint)
            => RenderChordTrack(canvas, notes.Select(note => (note, paint)), width, height);

        public static void RenderChordTrack(SKCanvas canvas, IEnumerable<(MidiNote Note, SKPaint Paint)> notes, float width, float height)
        {
            var end = End(notes.Select(n => n.Note));
            foreach (var (note, paint) in notes)
                canvas.DrawRect(NoteRect(note, end, width, height), paint);
        }

        public static void RedrawForced(this SKCanvasView canvas) => canvas.InvalidateSurface();

        private static int End(IEnumerable<MidiNote> notes) => notes.Select(n => n.Time + n.Length).DefaultIfEmpty().Max();

        private static SKRect NoteRect(MidiNote note, int end, float width, float height)
        {
            var x = note.Time * width / end;
            var y = (Keys - 1 - note.KeyNumber) * height / Keys;
            return new SKRect(x, y, x + note.Length * width / end, y + height / Keys);
        }
    }
}
