/*
 * Holds one sprite reference, creatable from the editor's Create menu.
 */
using UnityEngine;

[CreateAssetMenu()]
public class SpriteScriptableObject : ScriptableObject
{
    public Sprite sprite;
}
