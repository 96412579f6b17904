// Stand-in for the Shapes2D asset: Shape holds its settings (nothing is drawn) and InputUtils reads
// the stand-in Input and Camera.main.
using System;
using UnityEngine;

namespace Shapes2D
{
    [Serializable]
    public class ShapeSettings
    {
        public float startAngle;
        public float endAngle = 360;
        public Color outlineColor = Color.black;
        public float outlineSize = 0.1f;
    }

    public class Shape : MonoBehaviour
    {
        public ShapeSettings settings = new ShapeSettings();
    }

    public static class InputUtils
    {
        public static bool MouseDownOrTap()
        {
            return Input.GetMouseButtonDown(0);
        }

        public static Vector3 MouseOrTapPosition()
        {
            return Input.mousePosition;
        }

        public static Vector3 InputToWorldPosition(Vector3 position)
        {
            Vector3 world = Camera.main.ScreenToWorldPoint(position);
            return new Vector3(world.x, world.y, 0);
        }
    }
}
