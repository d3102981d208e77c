/*
 * A hidden on-screen log panel. Awake publishes the component through the static Ins, and Start
 * hides the panel and wires its two buttons: close clears the text and hides the panel, copy sends
 * the text to UniClipboard. Log adds a line and shows the panel, but only while the static
 * enableDebug is true.
 */
using UnityEngine;
using UnityEngine.UI;

public class MDebug : MonoBehaviour
{
    public static MDebug Ins = null;
    public Text debugText;
    public Button btnClose, btnCpy;
    public static int debugCount1 = 0;
    public static int debugCount2 = 0;
    public static int debugCount3 = 0;
    public static bool enableDebug = false;

    void Awake()
    {
        Ins = GetComponent<MDebug>();
    }
    void Start()
    {
        gameObject.SetActive(false);
        btnClose.onClick.AddListener(() =>
        {
            debugText.text = string.Empty;
            gameObject.SetActive(false);
        });
        //--copy paste
        btnCpy.onClick.AddListener(() =>
        {
            UniClipboard.SetText(debugText.text);
        });
    }
    /// <summary>
    /// Each call adds the string plus a newline to the text, so the panel keeps a running log until
    /// the close button clears it.
    /// </summary>
    public void Log(string str)
    {
        if (!enableDebug)
        {
            return;
        }
        gameObject.SetActive(true);
        debugText.text += str + "\n";
    }
}
