// Stand-in for Xamarin.iOS Foundation: NSObject, the base of the bound classes, and the binding attributes the code carries.
using System;

namespace Foundation
{
	public class NSObject : IDisposable
	{
		public void Dispose ()
		{
			Dispose (true);
			GC.SuppressFinalize (this);
		}

		protected virtual void Dispose (bool disposing)
		{
		}
	}

	/// <summary>Names a class for the runtime; UIApplication.Main finds the app delegate by it.</summary>
	[AttributeUsage (AttributeTargets.Class)]
	public sealed class RegisterAttribute : Attribute
	{
		public RegisterAttribute (string name)
		{
			Name = name;
		}

		public string Name { get; }
	}

	[AttributeUsage (AttributeTargets.Method | AttributeTargets.Property)]
	public sealed class ExportAttribute : Attribute
	{
		public ExportAttribute (string selector)
		{
			Selector = selector;
		}

		public string Selector { get; }
	}

	public sealed class PreserveAttribute : Attribute
	{
		public bool AllMembers { get; set; }
	}
}
