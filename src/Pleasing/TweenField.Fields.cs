/*
 * Keeps the reflected field to tween; the base keeps the target object.
 */
using System.Reflection;

namespace Pleasing {
	public partial class TweenField<T> {
		readonly FieldInfo _field;

		public TweenField(object obj, FieldInfo field) : base(obj) {
			_field = field;
		}
	}
}
