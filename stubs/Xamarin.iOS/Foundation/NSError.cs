// Stand-in for Xamarin.iOS Foundation NSError: a domain and a code, described as the system words it.
namespace Foundation
{
	public class NSError : NSObject
	{
		public NSError (string domain, long code)
		{
			Domain = domain;
			Code = code;
		}

		public string Domain { get; }

		public long Code { get; }

		public string LocalizedDescription => $"The operation couldn't be completed. ({Domain} error {Code}.)";

		public string Description => LocalizedDescription;

		public override string ToString () => Description;
	}
}
