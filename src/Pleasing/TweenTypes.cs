/*
 * Shared tween vocabulary: named easing curves, delegates for easing and interpolation, tween run
 * states and the update and reset contract for a tweened property.
 */
namespace Pleasing {
	public enum EasingType {
		Linear,
		QuadraticIn,
		QuadraticOut,
		QuadraticInOut,
		CubicIn,
		CubicOut,
		CubicInOut,
		QuarticIn,
		QuarticOut,
		QuarticInOut,
		QuinticIn,
		QuinticOut,
		QuinticInOut,
		SinusoidalIn,
		SinusoidalOut,
		SinusoidalInOut,
		ExponentialIn,
		ExponentialOut,
		ExponentialInOut,
		CircularIn,
		CircularOut,
		CircularInOut,
		ElasticIn,
		ElasticOut,
		ElasticInOut,
		BackIn,
		BackOut,
		BackInOut,
		BounceIn,
		BounceOut,
		BounceInOut,
		Bezier
	}

	public delegate float EasingFunction(float val);

	public enum TweenState {
		Running,
		Paused,
		Stopped
	}

	public interface ITweenableProperty {
		/// <summary>
		/// Receives the timeline's elapsed time. The meaning of the returned bool is left to each
		/// implementer.
		/// </summary>
		bool Update(float timelineElapsed);
		void Reset();
	}

	/// <summary>
	/// Receives a start value, an end value and a progress figure, and returns the value at that
	/// progress.
	/// </summary>
	public delegate T LerpFunction<T>(T start, T end, float progress);
}
