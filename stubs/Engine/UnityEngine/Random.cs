// Stand-in for UnityEngine.Random: Range (int max exclusive, float max inclusive), value, seed.
namespace UnityEngine
{
	public static class Random
	{
		private static System.Random generator = new System.Random();

		public static void InitState(int seed)
		{
			generator = new System.Random(seed);
		}

		public static float value
		{
			// Never returns 1 here, whereas Unity's Random.value includes both 0 and 1.
			get { return (float)generator.NextDouble(); }
		}

		public static int Range(int min, int max)
		{
			return max <= min ? min : generator.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * (float)(generator.Next(0, 16777217) / 16777216.0);
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				double angle = generator.NextDouble() * System.Math.PI * 2.0;
				double radius = System.Math.Sqrt(generator.NextDouble());
				return new Vector2((float)(System.Math.Cos(angle) * radius), (float)(System.Math.Sin(angle) * radius));
			}
		}
	}
}
