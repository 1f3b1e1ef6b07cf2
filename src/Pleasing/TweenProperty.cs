/*
 * A tween target that writes each value to Obj through _prop, with null index arguments.
 */
using System.Linq.Expressions;

namespace Pleasing
{
	partial class TweenProperty<T> : TweenableProperty<T> {
		public override void SetValue(T value) => _prop.SetValue(Obj, value, null);
	}
}
