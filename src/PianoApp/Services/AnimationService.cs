namespace PianoApp.Services
{
    public static class AnimationService
    {
        /// <summary>
        /// Milliseconds between two animation steps.
        /// </summary>
        public const int Interval = 16;
    }
}
