/*
 * Keeps an effect on a target set through SetTarget by copying its position every frame, and does
 * nothing while no target is set.
 */
using UnityEngine;

public class EffectSlow : MonoBehaviour
{

    [HideInInspector]
    public GameObject objTarget;
    void Start()
    {
        
    }

    private void OnEnable()
    {
    }

    void Update()
    {
        if (objTarget == null)
            return;
        transform.position = objTarget.transform.position;
    }

    public void SetTarget(GameObject obj)
    {
        objTarget = obj;
    }
}
