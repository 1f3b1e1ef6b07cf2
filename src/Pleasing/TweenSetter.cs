/*
 * A tween target that hands each new value to the _caller delegate.
 */
using System.Linq.Expressions;

namespace Pleasing
{
	partial class TweenSetter<T> : TweenableProperty<T>
	{
		public override void SetValue(T value) => _caller(value);
	}
}
