/*
 * Plays a random idle animation on the loading character every two to three seconds. Update adds
 * up frame time, and once it passes a randomly chosen interval it fires one of three animator
 * triggers, resets the timer and draws a new interval.
 */
using UnityEngine;
using UnityEngine.UI;

public class Chatbox : MonoBehaviour
{
    public Animator charAnim;
    float animTime;
    public GameObject messageBox;
    public Text txtChatbox;
    float _blinkTime;


    void Start()
    {
        _blinkTime = Random.Range(2f, 3f);
    }
    // Update is called once per frame
    void Update()
    {
        animTime += Time.deltaTime;
        if (animTime > _blinkTime)
        {
            _blinkTime = Random.Range(2f, 3f);
            animTime = 0;
            // The integer overload of Random.Range excludes its upper bound, so numanim is 0, 1 or
            // 2, one value for each case below.
            int numanim = Random.Range(0, 3);
            switch (numanim)
            {
                case 0:
                    charAnim.SetTrigger("Smile");
                    break;
                case 1:
                    charAnim.SetTrigger("Blink");
                    break;
                case 2:
                    charAnim.SetTrigger("Skirt");
                    break;
            }
        }
    }
}
