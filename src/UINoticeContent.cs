/*
 * Notice page: read-flag id and the level range [show, hide) in which it appears.
 */
using UnityEngine;
using UnityEngine.UI;

public class UINoticeContent : MonoBehaviour
{
		public int id;
		public int userLevelToShow;
		public int userLevelToHide = 99999;
}
