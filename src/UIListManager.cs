/*
 * Makes sure list holds amount leaderboard rows by cloning new ones under this transform.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIListManager : MonoBehaviour
{
		public int amount;
		public ItemLeaderBoard rowDefault;
		public List<ItemLeaderBoard> list;

		public void Init()
		{
				ItemLeaderBoard item = rowDefault;
				int countList = 0;
				// The first existing row is the template, or rowDefault when the list is empty.
				if (list.Count > 0) {
						item = list [0];
						countList = list.Count;
				}

				// Existing rows are kept, so with 3 rows and amount 10 only 7 are added, and a
				// second call adds none.
				for (int i = countList; i < amount; i++) {
						ItemLeaderBoard newItem = Instantiate(item, Vector3.zero, Quaternion.identity) as ItemLeaderBoard;
						newItem.transform.SetParent(this.transform);
						newItem.transform.localScale = item.transform.localScale;
						newItem.transform.localPosition = Vector3.zero;
						list.Add(newItem);
				}
		}
}
