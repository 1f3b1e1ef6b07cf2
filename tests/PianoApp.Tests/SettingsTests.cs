/*
 * Checks that Settings loads defaults from an empty data folder and keeps changes across
 * instances. It also checks that changes to account and analytics settings are broadcast through
 * MvvmLight's default Messenger. The first test points PIANOAPP_DATA at a new folder before
 * building Settings. The second uses the launched app's Settings.Current.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GalaSoft.MvvmLight.Messaging;
using PianoApp.Messages;
using PianoApp.Models.OSMD;
using PianoApp.Services;
using Xunit;

namespace PianoApp.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void EmptyFolder_LoadsDefaults_ChangesOutliveTheRun()
        {
            // The "N" format gives the Guid as 32 hex digits with no hyphens, so each run gets a
            // fresh, empty folder.
            Environment.SetEnvironmentVariable("PIANOAPP_DATA", Path.Combine(Path.GetTempPath(), "pianoapp-settings-" + Guid.NewGuid().ToString("N")));
            var first = new Settings();
            Assert.True(first.IsMusicDeskVisible);
            Assert.Equal("Auto", first.SelectedInputDevice);
            Assert.Equal(ReverbPreset.Simple, first.ReverbMode);
            Assert.Equal("Default", first.SelectedBank);
            Assert.Equal("", first.LastTrack);
            // FirstLaunchDate is set in UTC when an empty folder is first read.
            Assert.InRange(first.FirstLaunchDate, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow);

            first.IsChairVisible = true;
            first.SelectedOutputDevice = "Port 2";
            first.Notation = (NotationFormat)1;
            first.LastTrack = "Etude";

            // Preferences are read from the file on every call, so a new Settings reads what a next run would.
            var next = new Settings();
            Assert.True(next.IsChairVisible);
            Assert.Equal("Port 2", next.SelectedOutputDevice);
            Assert.Equal((NotationFormat)1, next.Notation);
            Assert.Equal("Etude", next.LastTrack);
            // The second instance shows the same launch date, which proves the date is stored
            // rather than taken again.
            Assert.Equal(first.FirstLaunchDate, next.FirstLaunchDate);
        }

        [Fact]
        public void AccountAndAnalyticsChanges_AreBroadcastOneValueEach()
        {
            TestApp.Launch();
            var settings = Settings.Current;
            // Both values are reset before listening starts, so the assignments below are real
            // changes.
            settings.ClientKey = null;
            settings.AllowAnalytics = false;
            var received = new List<SettingsChangedMessage>();
            var recipient = new object();
            // The last argument keeps the handler's target alive, so the closure over received is
            // not lost while the test runs.
            Messenger.Default.Register<SettingsChangedMessage>(recipient, m => received.Add(m), true);
            try
            {
                settings.ClientKey = "k1";
                var message = Assert.Single(received);
                // A change to the key broadcasts only the key; every other field of the message is
                // null.
                Assert.Equal(("k1", (bool?)null, (string)null, (bool?)null, (bool?)null),
                    (message.ClientKey, message.SaveClientKey, message.ClientSecret, message.SaveClientSecret, message.AllowAnalytics));

                received.Clear();
                settings.AllowAnalytics = true;
                message = Assert.Single(received);
                Assert.Equal((null, true), (message.ClientKey, message.AllowAnalytics));

                // An unchanged value and a setting outside the account group are not broadcast.
                received.Clear();
                // Setting the key to "k1" again is no change, and the chair setting lies outside
                // the broadcast group.
                settings.ClientKey = "k1";
                settings.IsChairVisible = !settings.IsChairVisible;
                Assert.Empty(received);
            }
            finally
            {
                // Messenger.Default is shared by the whole process, so the recipient is removed to
                // keep later tests from adding to this list.
                Messenger.Default.Unregister<SettingsChangedMessage>(recipient);
            }
        }
    }
}
