/*
 * Shows debug text on screen: Awake publishes the component as the static instance, and SetText
 * writes into its UI Text.
 */
using UnityEngine;
using UnityEngine.UI;

// class in game debug
public class DebugLog : MonoBehaviour
{
    public static DebugLog instance;

    public Text txtDebug;

    private void Awake()
    {
        instance = this;
    }

    public void SetText(string text)
    {
        txtDebug.text = text;
    }
}
