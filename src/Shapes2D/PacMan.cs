/*
 * Swings a shape's start angle between 0 and degrees, mirroring the end angle.
 */
using UnityEngine;

namespace Shapes2D
{
	public class PacMan : MonoBehaviour
	{
		public float degrees = 20f;
		public float speed = 45f;
		
		Shape shape;
		bool dir = false;
		
		void Awake()
		{
			shape = GetComponent<Shape>();
		}

		void Update()
		{
			float val = Time.deltaTime * speed * (dir ? 1 : -1);
			shape.settings.startAngle = Mathf.Clamp(shape.settings.startAngle + val, 0, degrees);
			shape.settings.endAngle = 360 - shape.settings.startAngle;
			
			// Reversing at either clamp end makes it oscillate; defaults give about 0.44 s per
			// swing.
			if (shape.settings.startAngle >= degrees ||
				shape.settings.startAngle == 0)
				dir = !dir;
		}
	}
}
