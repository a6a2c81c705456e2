/*
 * Exposes one State value as a component field on a GameObject.
 */
using UnityEngine;

public class NameState : MonoBehaviour
{
    public State state;
    
}
