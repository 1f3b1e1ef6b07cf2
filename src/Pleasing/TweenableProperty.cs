/*
 * Base for tween targets: holds the object and an abstract value setter.
 */
namespace Pleasing {
	public abstract class TweenableProperty<T> {
		protected TweenableProperty(object obj) {
			Obj = obj;
		}

		public object Obj { get; }

		public abstract void SetValue(T value);
	}
}
