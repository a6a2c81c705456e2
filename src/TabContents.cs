/*
 * Holds a tab's loading indicator and the list manager that shows its content.
 */
using UnityEngine;

public class TabContents : MonoBehaviour {

	public GameObject loading;
	public UIListManager content;
}
