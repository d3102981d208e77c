/*
 * Fills a tutorial dialog with a title, up to three images picked by name and translated texts,
 * and can hold the close button disabled for a five-second countdown. closeCountDown is read once
 * in Start, so it must be set before the dialog's first frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogTutorial : MonoBehaviour
{
    public List<Sprite> listTutorialSprites;
    public Text tutName;
    public List<Image> listThump;
    public List<Text> listText;
    public MButton btnClose;

    public Text countDown;
    [HideInInspector]
    public bool closeCountDown = true;
    private const int closeSec = 5;
    private int curCloseSec;

    private IEnumerator routineCountDown;

    public void SetName(string tutName)
    {
        this.tutName.text = tutName;
    }


    public void SetIcons(string tutID)
    {
        // Names are the ID with suffixes 1 to 3, e.g. "jump" gives jump_1, jump_2 and jump_3; a
        // missing sprite leaves that image as it was, but listThump needs an entry at every index
        // whose sprite is found.
        var spriteNames = new string[] { tutID + "_1", tutID + "_2", tutID + "_3" };

        for (int i = 0; i < spriteNames.Length; i++)
        {
            var sp = listTutorialSprites.Find(item => item.name == spriteNames[i]);

            if (sp != null)
            {
                listThump[i].sprite = sp;
                listThump[i].preserveAspect = true;
            }
        }
    }

    public void SetTexts(List<string> texts)
    {
        // listText must have at least as many entries as texts, or the indexer throws.
        for (int i = 0; i < texts.Count; i++)
        {
            listText[i].text = Language.Ins.Get(texts[i]);
        }
    }

    public void SetCloseAction(System.Action action)
    {
        // The button's argument is dropped, since the close callback takes none.
        btnClose.SetAction((object w) =>
        {
            action();
        });
    }

    void Start()
    {
        if (closeCountDown)
        {
            btnClose.button.interactable = false;
            countDown.gameObject.SetActive(true);

            routineCountDown = StartCountDown();
            curCloseSec = closeSec;
            StartCoroutine(routineCountDown);

        }
        else
        {
            btnClose.button.interactable = true;
            countDown.gameObject.SetActive(false);
        }

    }

    IEnumerator StartCountDown()
    {
        while (true)
        {
            // The first update comes after one second, so the text reads 4s, then counts down to
            // 0s, when the button is enabled.
            yield return new WaitForSeconds(1);
            curCloseSec--;

            countDown.text = Language.Ins.Get("Close in") + " " + curCloseSec + "s";
            if (curCloseSec <= 0)
            {
                // Stopping its own enumerator ends the routine at the next yield.
                StopCoroutine(routineCountDown);
                btnClose.button.interactable = true;
                countDown.gameObject.SetActive(false);
            }
        }

    }

}
