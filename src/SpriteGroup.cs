/*
 * Holds a group of sprite renderers for other code to use.
 */
using UnityEngine;

public class SpriteGroup : MonoBehaviour
{
	public SpriteRenderer[] spriteList;
}
