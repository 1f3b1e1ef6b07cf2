// Stand-in for Xamarin.Forms.Platform.iOS Forms.Init: the platform services Xamarin.Forms runs on, with the calling thread as the main thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
	public static class Forms
	{
		static bool initialized;

		/// <summary>Readies Xamarin.Forms for `new Application()`; later calls do nothing.</summary>
		public static void Init ()
		{
			if (initialized)
				return;
			initialized = true;

			Device.PlatformServices = new PlatformServices ();
			DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider> ();
			DependencyService.Register<IDeserializer, Deserializer> ();
		}

		class SystemResourcesProvider : ISystemResourcesProvider
		{
			public IResourceDictionary GetSystemResources () => new ResourceDictionary ();
		}

		/// <summary>Keeps Application.Properties as saved (on sleep) for the run.</summary>
		class Deserializer : IDeserializer
		{
			static readonly object gate = new object ();
			static IDictionary<string, object> saved = new Dictionary<string, object> ();

			public Task<IDictionary<string, object>> DeserializePropertiesAsync ()
			{
				lock (gate)
					return Task.FromResult<IDictionary<string, object>> (new Dictionary<string, object> (saved));
			}

			public Task SerializePropertiesAsync (IDictionary<string, object> properties)
			{
				lock (gate)
					saved = new Dictionary<string, object> (properties);
				return Task.CompletedTask;
			}
		}

		class PlatformServices : IPlatformServices
		{
			static readonly HttpClient http = new HttpClient ();

			public bool IsInvokeRequired => false;

			public OSAppTheme RequestedTheme => OSAppTheme.Light;

			public string RuntimePlatform => Device.iOS;

			public void BeginInvokeOnMainThread (Action action) => action ();

			public Ticker CreateTicker () => new TimerTicker ();

			public Assembly [] GetAssemblies () => AppDomain.CurrentDomain.GetAssemblies ();

			public string GetHash (string input) => GetMD5Hash (input);

			public string GetMD5Hash (string input)
			{
				using (var md5 = MD5.Create ())
					return Convert.ToHexString (md5.ComputeHash (Encoding.UTF8.GetBytes (input))).ToLowerInvariant ();
			}

			/// <summary>The system font sizes of a phone, in points.</summary>
			public double GetNamedSize (NamedSize size, Type targetElementType, bool useOldSizes)
			{
				switch (size) {
				case NamedSize.Micro: return 12;
				case NamedSize.Small: return 14;
				case NamedSize.Large: return 22;
				case NamedSize.Caption: return 12;
				case NamedSize.Title: return 28;
				case NamedSize.Header: return 17;
				case NamedSize.Subtitle: return 22;
				default: return 17;
				}
			}

			public Color GetNamedColor (string name) => Color.Default;

			public Task<Stream> GetStreamAsync (Uri uri, CancellationToken cancellationToken) => http.GetStreamAsync (uri, cancellationToken);

			public IIsolatedStorageFile GetUserStoreForApplication () => throw new NotSupportedException ("No isolated storage on this host.");

			public void OpenUriAction (Uri uri) => throw new NotSupportedException ("No browser on this host.");

			/// <summary>Calls the callback on a thread-pool timer for as long as it answers true.</summary>
			public void StartTimer (TimeSpan interval, Func<bool> callback)
			{
				Timer timer = null;
				timer = new Timer (_ => {
					if (!callback ())
						timer.Dispose ();
				}, null, interval, interval);
			}

			public void QuitApplication () => Environment.Exit (0);

			/// <summary>Nothing is drawn natively here, so a view has no size of its own.</summary>
			public SizeRequest GetNativeSize (VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest (Size.Zero);
		}

		/// <summary>The animation ticker, on a thread-pool timer at 60 frames a second.</summary>
		class TimerTicker : Ticker
		{
			Timer timer;

			protected override void EnableTimer () => timer = new Timer (_ => SendSignals (), null, 16, 16);

			protected override void DisableTimer ()
			{
				timer?.Dispose ();
				timer = null;
			}
		}
	}
}
