// Stand-in for Unity UI Extensions' ScrollSnap (UnityEngine.UI.Extensions): a paged scroller that keeps its page.
namespace UnityEngine.UI.Extensions
{
	public class ScrollSnap : MonoBehaviour
	{
		public delegate void PageSnapChange(int page);

		public event PageSnapChange onPageChange;

		public int startingPage = 0;

		int m_Page = -1;

		public int CurrentPage()
		{
			return m_Page < 0 ? startingPage : m_Page;
		}

		// Snaps to the page and tells the listeners, as a finished swipe does.
		public void ChangePage(int page)
		{
			if (page < 0)
				return;
			m_Page = page;
			onPageChange?.Invoke(page);
		}
	}
}
