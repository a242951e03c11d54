/*
 * Steps through the Dialogue table, one line per press of Return. The first letter of each speaker
 * tag picks the portrait and the name label, and the text is then typed out one character per
 * frame. After the last entry, scene index 1 is loaded. A prompt text fades out continuously, and
 * Jump loads the same scene at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class DialogueManager : MonoBehaviour
{
    public GameObject dialoText;
    public GameObject enterText;
    public GameObject nameText;
    private TextMeshProUGUI dialogueText;
    private TextMeshProUGUI enterremindText;
    private TextMeshProUGUI elfnameText;
    GameObject DialogueDictionary;
    Dialogue diaScript;

    /// <summary>
    /// Index of the next entry to show. DisplayNextSentence increments it after each line, so it
    /// reaches 16 once entry 15 has been shown.
    /// </summary>
    public int diaRound = 0;
    public int enterRound = 0;

    /// <summary>
    /// Element 0 is shown for fire lines and element 1 for ice lines.
    /// </summary>
    public GameObject[] ForI;
    void Start()
    {
        DialogueDictionary = GameObject.Find("Dialogue");
        diaScript = DialogueDictionary.GetComponent<Dialogue>();
        dialogueText = dialoText.GetComponent<TextMeshProUGUI>();
        enterremindText = enterText.GetComponent<TextMeshProUGUI>();
        elfnameText = nameText.GetComponent<TextMeshProUGUI>();
        // Shows entry 0 at once, so the first Return press advances to entry 1.
        DisplayNextSentence();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return)) {
            DisplayNextSentence();
        }
        Color promptColor = enterremindText.color;
        // Alpha falls by 0.3 per second and nothing here raises it again, so from an alpha of 1
        // the prompt reaches 0 after about 3.3 seconds.
        promptColor.a -= 0.3f * Time.deltaTime;
        enterremindText.color = promptColor;
    }

    public void DisplayNextSentence ()
    {
        // 16 is one past the last key, so this check must come before the lookup, which would
        // throw for a missing key.
        if (diaRound == 16) {
            SceneManager.LoadScene(1);
            return;
        }
        string currentTalk = diaScript.messages[diaRound][0];
        
        // Only the first character is compared; a tag starting with neither letter leaves the
        // portrait and the name as they were.
        if (currentTalk[0] == 'f') {
            ForI[0].SetActive(true);
            ForI[1].SetActive(false);
            elfnameText.text = "<color=#8E0C0CFF>Fire Elf";
        }
        if (currentTalk[0] == 'i') {
            ForI[0].SetActive(false);
            ForI[1].SetActive(true);
            elfnameText.text = "<color=#FFFFFFFF>Ice Elf";
        }
        string talk = diaScript.messages[diaRound][1];
        // Stopping the running typewriter first means a Return press mid-line abandons the
        // half-typed sentence and starts the next one cleanly.
        StopAllCoroutines();
        StartCoroutine(TypeSentence(talk));
        diaRound++;
    }

    IEnumerator TypeSentence (string sentence)
    {
        // Clears the box, then appends one character each frame, so a 40-character line takes 40
        // frames to appear.
        dialogueText.text = string.Empty;

        foreach (char letter in sentence.ToCharArray()) {
            dialogueText.text += letter;
            yield return null;
        }
    }
    public void Jump() {
        SceneManager.LoadScene(1);
    }
}
