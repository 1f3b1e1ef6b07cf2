namespace PianoApp.Helpers
{
    /// <summary>
    /// MessagingCenter message names of requests to the application.
    /// </summary>
    public static class ApplicationMessages
    {
        public const string FileOpenRequest = nameof(FileOpenRequest);
        public const string FilesOpenRequest = nameof(FilesOpenRequest);
        public const string FirmwareUpdateOpenRequest = nameof(FirmwareUpdateOpenRequest);
        public const string FirmwareDownloadRequest = nameof(FirmwareDownloadRequest);
    }
}
