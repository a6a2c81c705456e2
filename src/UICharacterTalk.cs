/*
 * Speech bubble for a character. Outside world-boss runs, enabling it shows a random line that
 * hides after 2.5 seconds. In world-boss runs the text comes from DisplayText, which types a
 * sentence at one character per 0.03 real seconds and puts a player name in place of "XXX". It
 * also colors each character marked with '#'.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

[Serializable]
public class Sentence
{
    public string[] scripts;
}

public class UICharacterTalk : MonoBehaviour
{
    public string[] scriptList;
    public Text talk;
    public GameObject chatbox;
    public CanvasGroup canvasGroup;
    private Animator anim;
    private int m_IndexSentence = 0;

    public bool finishTalk;
    public bool canTalk;

    public Sentence[] sentencesBoss;

    void Awake()
    {
        anim = GetComponent<Animator>();
    }

    void OnEnable()
    {
        canvasGroup.alpha = 1;
        // With an Animator the chatbox starts hidden, and DisplayText waits until it is shown,
        // e.g. by ShowTalk.
        if(anim)
            chatbox.SetActive(false);
        if (BattleManager.Instance.WorldBoss)
        {
            m_IndexSentence = 0;
        }
        else
        {
            int rd = Random.Range(0, scriptList.Length);
            talk.text = scriptList[rd];
            // AnimHide fires the "Hide" trigger when there is an Animator, then closes the
            // chatbox.
            Invoke("AnimHide", 2.5f);
        }
    }

    public void ShowTalk()
    {
        chatbox.SetActive(true);
        if (BattleManager.Instance.WorldBoss)
        {
            // In world-boss runs the text is cleared so DisplayText types into an empty bubble.
            talk.text = string.Empty;
        }
    }

    private void AnimHide()
    {
        if (anim)
            anim.SetTrigger("Hide");
        chatbox.SetActive(false);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        // Alpha is reset so the next showing starts fully visible.
        canvasGroup.alpha = 1;
    }

    public IEnumerator DisplayText(string sentence)
    {
        string tempString = string.Empty;
        if (!gameObject.activeInHierarchy)
            gameObject.SetActive(true);
        // waiting for animation finish
        if (anim)
            yield return new WaitUntil(() => chatbox.activeInHierarchy == true);
        else
            if (!chatbox.activeInHierarchy)
            chatbox.SetActive(true);
        // checking
        if (sentence.Contains("XXX"))
            tempString = sentence.Replace("XXX", SingletonSingle<WorldBossController>.s_Instance.currentUser.name != string.Empty ? SingletonSingle<WorldBossController>.s_Instance.currentUser.name : PlayFabsControl.s_Instance.currentPlayer.Name);
        else
            tempString = sentence;

        // writting
        char[] charAr = tempString.ToCharArray();
        talk.text = string.Empty;
        for (int i = 0; i < tempString.Length; i++)
        {
            // A '#' is not shown; the character after it is wrapped in COLOR_CODE and skipped, so
            // "a#bc" types "a", a colored "b", then "c".
            if (tempString[i] == '#')
            {
                
                tempString.Remove(i);
                talk.text += COLOR_CODE + tempString[i + 1] + "</color>";
                i++;
                yield return new WaitForSecondsRealtime(0.03f);
            }
            else
            {
                talk.text += tempString[i];
                // Real-time waits keep the typing going while Time.timeScale is 0.
                yield return new WaitForSecondsRealtime(0.03f);
            } 
        }
    }
    public const string COLOR_CODE = "<color=#ffa500ff>";
}
