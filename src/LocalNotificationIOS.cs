using UnityEngine;
using UnityEngine.iOS;


/// <summary>
/// Referenced by the controller but has no members.
/// </summary>
public class LocalNotificationIOS : MonoBehaviour
{
}
