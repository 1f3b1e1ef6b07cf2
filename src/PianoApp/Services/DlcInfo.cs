namespace PianoApp.Services
{
    /// <summary>
    /// A purchasable content package: the bundle it belongs to, its name and its store product id.
    /// </summary>
    public class DlcInfo
    {
        public string ApplicationBundle { get; set; }

        public string DlcName { get; set; }

        public string Identifier { get; set; }
    }
}
