// Stand-in for Xamarin.iOS Foundation NSDictionary, NSSet and NSDecimalNumber: the values the code hands around.
using System.Collections.Generic;
using System.Globalization;

namespace Foundation
{
	/// <summary>The launch options: the host passes none.</summary>
	public class NSDictionary : NSObject
	{
	}

	public class NSSet : NSObject
	{
		public NSSet (params string [] objects)
		{
			Items = new HashSet<string> (objects);
		}

		public IReadOnlyCollection<string> Items { get; }
	}

	public class NSDecimalNumber : NSObject
	{
		readonly decimal value;

		public NSDecimalNumber (string value)
		{
			this.value = decimal.Parse (value, CultureInfo.InvariantCulture);
		}

		public override string ToString () => value.ToString (CultureInfo.InvariantCulture);
	}
}
