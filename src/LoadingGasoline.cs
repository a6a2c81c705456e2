/*
 * Component whose only behaviour is forwarding ButtonPlay to the assigned GameOver's BtnDone.
 */
using UnityEngine;
using UniRx;
using UnityEngine.UI;
using DG.Tweening;

public class LoadingGasoline : MonoBehaviour
{
    public GameOver gameoverScript;
    void Start()
    {
    }

    void Update()
    {
    }

    void ButtonPlay()
    {
        gameoverScript.BtnDone();
    }
}
