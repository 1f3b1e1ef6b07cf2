/*
 * Keeps the reflected property to tween; the base keeps the target object.
 */
using System.Reflection;

namespace Pleasing {
	public partial class TweenProperty<T> {
		readonly PropertyInfo _prop;

		public TweenProperty(object obj, PropertyInfo prop) : base(obj) {
			_prop = prop;
		}
	}
}
