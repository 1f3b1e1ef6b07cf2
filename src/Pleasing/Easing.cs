/*
 * Groups easing families as nested classes under one static class. Back holds two overshoot
 * constants, the second equal to the first times 1.525.
 */
namespace Pleasing {
	public static class Easing {
		public class Quadratic {
		}

		public class Cubic {
		}

		public class Quartic {
		}

		public class Quintic {
		}

		public class Sinusoidal {
		}

		public class Exponential {
		}

		public class Circular {
		}

		public class Elastic {
		}

		public class Back {
			static float s = 1.70158f;
			static float s2 = 1.70158f * 1.525f;
		}

		public class Bounce {
		}
	}

}
