/*
 * Spawns a tap effect at the world point of each mouse press or tap.
 */
using UnityEngine;

namespace Shapes2D
{
	public class EffectDemo : MonoBehaviour
	{
		public TapEffect tapEffect;

		void Update()
		{
			//Create tap effect.
			if (InputUtils.MouseDownOrTap())
			{
				Vector3 mouse = InputUtils.InputToWorldPosition(InputUtils.MouseOrTapPosition());
				
				Instantiate(tapEffect, mouse, Quaternion.identity);
			}
		}
	}
}
