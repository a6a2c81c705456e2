/*
 * Holds scroll-view layout elements; SetWidthPack gives each a preferred width equal to the
 * current screen width in pixels, so each pack spans one screen.
 */
using Selector = System.Linq.Enumerable;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIScrollButton : MonoBehaviour
{
		public RectTransform panelContentCenter;
		public LayoutElement[] pack;
		float widthDevice;

		void Start()
		{
		}

		void Update()
		{
		}

		private void SetWidthPack()
		{
				widthDevice = Screen.width;
				foreach (LayoutElement item in pack) {
						item.preferredWidth = widthDevice;
				}
		}
}
