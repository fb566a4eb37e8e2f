/*
 * Spins the object about its Y axis at speed degrees per second.
 */
using UnityEngine;

namespace CodeStage.AntiCheat.Examples
{
	[AddComponentMenu("")]
	public class ActRotatorExample : MonoBehaviour 
    {
		[Range(1f, 100f)]
		public float speed = 5f;

		void Update()
        {
			transform.Rotate(0, speed * Time.deltaTime, 0);
		}
	}
}
