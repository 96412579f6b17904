/*
 * A growing ring whose outline fades over length seconds before it removes itself.
 */
using UnityEngine;

namespace Shapes2D
{
	public class TapEffect : MonoBehaviour
	{
		public float speed = 1;
		public float length = 1.5f;
		float timer = 0;

		Shape shape;
		
		void Start()
		{
			shape = GetComponent<Shape>();
		}

		void Update()
		{
			transform.localScale += new Vector3(speed*Time.deltaTime, speed*Time.deltaTime);
			Color c = shape.settings.outlineColor;
			// Alpha falls linearly, for example to 0.5 at 0.75 s with length 1.5.
			c.a = 1 - (timer/length);
			shape.settings.outlineColor = c;
			shape.settings.outlineSize -= Time.deltaTime;
			timer+= Time.deltaTime;
			
			if (timer > length)
			{
				// Hidden at once; the object is destroyed a second later.
				gameObject.SetActive(false);
				Destroy(gameObject, 1f);
			}
		}
	}
}
