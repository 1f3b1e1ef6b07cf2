/*
 * Stores the setter delegate and passes the target object to the base constructor.
 */
using System;

namespace Pleasing {
	public partial class TweenSetter<T> {
		readonly Action<T> _caller;

		public TweenSetter(object obj, Action<T> caller) : base(obj) {
			_caller = caller;
		}
	}
}
