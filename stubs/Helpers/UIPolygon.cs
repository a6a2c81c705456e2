// Stand-in for Unity UI Extensions' UIPolygon (UnityEngine.UI.Extensions): keeps the polygon it is told to draw.
namespace UnityEngine.UI.Extensions
{
	public class UIPolygon : MonoBehaviour
	{
		public int sides = 3;
		public float rotation = 0f;
		public float[] VerticesDistances = new float[3];

		public void DrawPolygon(int _sides)
		{
			sides = _sides;
			VerticesDistances = new float[_sides + 1];
			for (int i = 0; i < VerticesDistances.Length; i++)
				VerticesDistances[i] = 1f;
			rotation = 0f;
		}

		public void DrawPolygon(int _sides, float[] _VerticesDistances)
		{
			sides = _sides;
			VerticesDistances = _VerticesDistances;
			rotation = 0f;
		}
	}
}
