/*
 * Creates one instance of each concrete PlatformEffect in this assembly when Init runs and keeps
 * them in a static list.
 */
using System;
using System.Reflection;
using System.Linq;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;

namespace PianoApp.iOS.Effects {
	[Foundation.Preserve (AllMembers = true)]
	public static class Effects {
		static List<PlatformEffect> allEffects = new List<PlatformEffect> ();

		public static void Init () {
			// Each type is built through its parameterless constructor; a type without one makes
			// Activator throw.
			allEffects = typeof (Effects).Assembly.GetTypes ()
				.Where (t => t.IsSubclassOf (typeof (PlatformEffect)) && !t.IsAbstract)
				.Select (t => (PlatformEffect)Activator.CreateInstance (t))
				.ToList ();
		}
	}
}
