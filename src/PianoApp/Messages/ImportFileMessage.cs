/*
 * Defines a messenger notification that carries an import title, type and file result, plus a
 * callback that receives an optional path, title and artist tuple.
 */
using System;

namespace PianoApp.Messages
{
    public class ImportFileMessage : GalaSoft.MvvmLight.Messaging.NotificationMessageAction<(string Path, string Title, string Artist)?>
    {
        /// <summary>
        /// The callback's argument is a nullable tuple, so a receiver can answer with no tuple at
        /// all.
        /// </summary>
        public ImportFileMessage(string notification, Action<(string Path, string Title, string Artist)?> callback)
            : base(notification, callback)
        {
        }

        public string Title { get; set; }

        public ImportType ImportType { get; set; }

        public FileResult FileResult { get; set; }
    }
}
