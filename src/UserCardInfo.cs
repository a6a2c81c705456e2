/*
 * Serializable pair of a card id and a lock flag, so Unity can store it in inspector fields and
 * JSON.
 */
using UnityEngine;

[System.Serializable]
public class UserCardInfo
{
    public int id;
    public bool isLock;
}
