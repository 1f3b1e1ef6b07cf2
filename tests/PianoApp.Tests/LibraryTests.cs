/*
 * Exercises the track library through files in new temporary folders: importing by message,
 * importing and deleting through the artists view model, the import dialog's view model, and the
 * history and tracks views. PIANOAPP_DATA points storage at a new folder in each test, and
 * PIANOAPP_PICK_FILE names the file the picker returns, with none meaning a cancelled pick. Both
 * are process-wide, so they are set before the code under test reads them. NewMidiFile writes a
 * minimal file that Music.TrackFromFilePath can read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using PianoApp.Messages;
using PianoApp.Models;
using PianoApp.ViewModels;
using PianoApp.Views;
using StatePageNamespace;
using Xamarin.Forms;
using Xunit;

namespace PianoApp.Tests
{
    public class LibraryTests
    {
        static string NewFolder()
        {
            // A GUID in the name gives each call a new folder.
            var dir = Path.Combine(Path.GetTempPath(), "pianoapp-library-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        // The smallest Standard MIDI File: a header and one track holding only its end.
        static string NewMidiFile(string folder, string name)
        {
            var path = Path.Combine(folder, name);
            File.WriteAllBytes(path, new byte[] {
                (byte)'M', (byte)'T', (byte)'h', (byte)'d', 0, 0, 0, 6, 0, 0, 0, 1, 0, 0x60,
                (byte)'M', (byte)'T', (byte)'r', (byte)'k', 0, 0, 0, 4, 0, 0xFF, 0x2F, 0 });
            return path;
        }

        [Fact]
        public void ImportFileMessage_AddsTheTrackToTheHistory_AndSavesTheFile()
        {
            TestApp.Launch();
            var data = NewFolder();
            Environment.SetEnvironmentVariable("PIANOAPP_DATA", data);
            var midi = NewMidiFile(NewFolder(), "Prelude.mid");
            // Storage is shared, so the history is compared against whatever it held before this
            // test.
            var before = Storage.ValidTracks.ToList();

            // No file result: nothing is added or saved.
            Messenger.Default.Send(new ImportFileMessage("import", _ => { }) { ImportType = ImportType.File });
            Assert.Equal(before, Storage.ValidTracks);
            // Not even the tracks folder is created when no file is imported.
            Assert.False(Directory.Exists(Path.Combine(data, "tracks")));

            var track = Music.TrackFromFilePath(midi);
            Messenger.Default.Send(new ImportFileMessage("import", _ => { })
            {
                ImportType = ImportType.File,
                FileResult = new FileResult { MIDIFileResult = new MIDIFileResult { FilePath = midi, Track = track } }
            });

            // The imported track is appended after the tracks that were already there.
            Assert.Equal(before.Append(track), Storage.ValidTracks);
            // The title is the file name without its extension.
            Assert.Equal("Prelude", track.Title);
            // The file is saved under tracks with its own name, byte for byte.
            Assert.Equal(File.ReadAllBytes(midi), File.ReadAllBytes(Path.Combine(data, "tracks", "Prelude.mid")));
        }

        [Fact]
        public void ImportFiles_PutsThePickedFileIntoTracks_LoadImportsListsIt_DeleteTrackSaves()
        {
            TestApp.EnsureForms();
            var data = NewFolder();
            Environment.SetEnvironmentVariable("PIANOAPP_DATA", data);
            var tracks = Path.Combine(data, "tracks");
            var vm = new ArtistsViewModel();
            // ImportFiles takes one argument, passed as null; LoadImports takes none.
            void Call(string name) => typeof(ArtistsViewModel).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(vm, name == "ImportFiles" ? new object[] { null } : null);
            // imports is a non-public field, read through reflection.
            IList<ImportedTrack> Imports() => (IList<ImportedTrack>)typeof(ArtistsViewModel)
                .GetField("imports", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(vm);

            try
            {
                // A cancelled pick (no file named) takes nothing in.
                Environment.SetEnvironmentVariable("PIANOAPP_PICK_FILE", null);
                Call("ImportFiles");
                // Directory.GetFiles throws if the folder is missing, so the tracks folder must
                // exist even after a cancelled pick.
                Assert.Empty(Directory.GetFiles(tracks));
                Assert.Empty(Imports());

                var picked = NewMidiFile(NewFolder(), "Nocturne.mid");
                Environment.SetEnvironmentVariable("PIANOAPP_PICK_FILE", picked);
                Call("ImportFiles");
                var copy = Path.Combine(tracks, "Nocturne.mid");
                Assert.Equal(File.ReadAllBytes(picked), File.ReadAllBytes(copy));

                // LoadImports builds the list from the copied file, and the list is written to
                // imports.json.
                Call("LoadImports");
                var imported = Assert.Single(Imports());
                Assert.Equal(copy, imported.Filename);
                Assert.Equal("Nocturne", imported.Title);
                Assert.Contains("Nocturne", File.ReadAllText(Path.Combine(data, "imports.json")));

                // Only imported tracks are deleted; the saved list follows.
                vm.DeleteTrack(new Track());
                Assert.Single(Imports());
                vm.DeleteTrack(imported);
                Assert.Empty(Imports());
                // Deleting the last import saves an empty JSON array.
                Assert.Equal("[]", File.ReadAllText(Path.Combine(data, "imports.json")));
            }
            finally
            {
                // Cleared so that later tests do not receive this file from the picker.
                Environment.SetEnvironmentVariable("PIANOAPP_PICK_FILE", null);
            }
        }

        [Fact]
        public void ImportViewModel_OffersTheGenres_AndRunsItsCallbacks()
        {
            int imports = 0, cancels = 0;
            var vm = new ImportViewModel("a.mid", "A", "B", "Jazz", () => imports++, () => cancels++);

            // Genres lists the enum's names, in declaration order.
            Assert.Equal(Enum.GetNames(typeof(Genre)), vm.Genres);
            vm.ImportCommand.Execute(null);
            // The command parameter makes no difference: both executions count.
            vm.ImportCommand.Execute("ignored");
            vm.CancelCommand.Execute(null);
            Assert.Equal((2, 1), (imports, cancels));
        }

        [Fact]
        public async Task HistoryView_ShowsTheHistory_LoadsCovers_TapsAndGoesBack()
        {
            TestApp.EnsureForms();
            var folder = NewFolder();
            var midi = NewMidiFile(folder, "Etude.mid");
            // A one-byte PNG beside the MIDI file; only its path is checked, not its content.
            File.WriteAllBytes(Path.Combine(folder, "Etude.png"), new byte[] { 1 });
            var track = Music.TrackFromFilePath(midi);
            StatePageNamespace.Settings.AddToHistory(track);
            // Adding null must not put null among the valid tracks, as checked below.
            StatePageNamespace.Settings.AddToHistory(null);

            var view = new HistoryView();
            var list = view.FindByName<ListView>("listView");
            Assert.Same(Storage.ValidTracks, list.ItemsSource);
            Assert.DoesNotContain(null, Storage.ValidTracks);
            var index = Storage.ValidTracks.IndexOf(track);

            // The cover beside the file is taken when the row appears.
            list.SendCellAppearing(list.TemplatedItems[index]);
            for (int i = 0; i < 100 && track.Image == null; i++)
                await Task.Delay(50);
            Assert.Equal(Path.Combine(folder, "Etude.png"), track.Image);

            object selected = null;
            // The selection arrives as ItemEventArgs<object> carrying the tapped track.
            view.ItemSelected += (s, e) => selected = ((ItemEventArgs<object>)e).Item;
            list.NotifyRowTapped(index);
            Assert.Same(track, selected);

            var panel = view.FindByName<StackLayout>("historyPanel");
            // The back button is the first child of the stack inside the panel's first
            // ContentView.
            var back = (Button)((StackLayout)((ContentView)panel.Children[0]).Content).Children[0];
            back.SendClicked();
            Assert.False(view.IsVisible);

            view.ReleaseTracks();
            // ReleaseTracks detaches the list from the shared history.
            Assert.Null(list.ItemsSource);

            // The tracks view selects the row and lets go of its list's context.
            var tracksView = new TracksView();
            var rows = tracksView.FindByName<ListView>("List");
            rows.ItemsSource = new[] { track };
            tracksView.BindingContext = track;
            tracksView.SelectedTrack = track;
            Assert.Same(track, rows.SelectedItem);
            tracksView.ReleaseTracks();
            Assert.Null(rows.BindingContext);
            // Only the list's context is cleared; the view keeps its own.
            Assert.Same(track, tracksView.BindingContext);
        }
    }
}
