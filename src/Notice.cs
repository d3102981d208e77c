using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One line of notice text shown for showSec seconds, green for good news and red otherwise. A new
/// notice replaces the one showing and starts the time again.
/// </summary>
public class Notice : Crl<Notice>
{
    public Text text;
    public float showSec = 2f;

    float remainSec;

    public void ShowNotice(string msg, bool good = false)
    {
        text.text = msg;
        text.color = good ? Color.green : Color.red;
        text.gameObject.SetActive(true);
        remainSec = showSec;
    }

    void Update()
    {
        if (remainSec <= 0)
        {
            return;
        }
        remainSec -= Time.deltaTime;
        if (remainSec <= 0)
        {
            text.gameObject.SetActive(false);
        }
    }
}
