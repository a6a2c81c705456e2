using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tab button manager. It's handle switched state and sprite each tabbutton.
/// </summary>
[System.Serializable]
public class UITabButton : MonoBehaviour
{
		public RawImage overlay; // fade effect
		public Text label;

		/// <summary>
		/// Sets tabbutton's color.
		/// </summary>
		/// <param name="color">Color</param>
		public void Press(Color32 color)
		{
				// Only the overlay tint changes; the label is left as it is.
				overlay.color = color;
		}
}
