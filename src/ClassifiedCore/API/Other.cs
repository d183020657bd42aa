/*
 * Range(0, 3) gives 0, 1 or 2, because Unity's integer Random.Range excludes max.
 */
namespace ClassifiedCore.API
{
	using UnityEngine;

	public class Other
	{
        public static int Range(int min, int max) => UnityEngine.Random.Range(min, max);
	}
}
