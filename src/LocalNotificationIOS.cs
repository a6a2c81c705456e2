/*
 * Empty component type, referenced as a field by the notification controller.
 */
using UnityEngine;


public class LocalNotificationIOS : MonoBehaviour
{
}
