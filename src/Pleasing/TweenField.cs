/*
 * A tween target that writes each new value into Obj through _field.
 */
using System.Linq.Expressions;

namespace Pleasing
{
	partial class TweenField<T> : TweenableProperty<T>{
		public override void SetValue(T value) => _field.SetValue(Obj, value);
	}
}
