namespace StatePageNamespace
{
    public static class ScreenScale
    {
        /// <summary>
        /// The suffix of the image size that suits the screen; none is set here.
        /// </summary>
        public static string ImageSizeKey { get; set; }
    }
}
