/*
 * Switches off the whole game object this component sits on.
 */
using UnityEngine;

public class HideObject : MonoBehaviour
{
  private void Deactive()
  {
    gameObject.SetActive(false);
  }
}
