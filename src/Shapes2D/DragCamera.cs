/*
 * Drags the main camera with the mouse and toggles a close zoom on double click.
 */
using UnityEngine;

namespace Shapes2D
{
	public class DragCamera : MonoBehaviour
	{
		Vector3 anchor = Vector3.zero;
		Vector3 origin = Vector3.zero;
		bool dragging = false;
		bool zoomed = false;
		float lastClick;

		void LateUpdate ()
		{
			if (Input.GetMouseButtonDown(0))
			{
				float time = Time.time;
				// Presses under 0.3 seconds apart switch orthographic size between 1 and 7.35.
				if (time - lastClick < 0.3f)
				{
					zoomed = !zoomed;
					if (zoomed)
						Camera.main.orthographicSize = 1;
					else
						Camera.main.orthographicSize = 7.35f;
				}
				lastClick = time;
				dragging = true;
				anchor = Input.mousePosition;
				origin = Camera.main.transform.position;
			}

			if (Input.GetMouseButtonUp(0))
				dragging= false;

			if (dragging)
			{
				// The half-screen offset maps an unmoved mouse to the screen center, which
				// converts to the camera's own xy, so p is zero and the camera stays put.
				Vector3 p = Camera.main.ScreenToWorldPoint(Input.mousePosition - anchor -
				                                 new Vector3(-Screen.width/2, -Screen.height/2, 
				                            											Camera.main.transform.position.z)) -
					new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0);

				Camera.main.transform.position = origin - p;
			}
		}
	}
}
