// Stand-in of the UniClipboard plug-in (the device's clipboard): keeps the text.
using UnityEngine;

public static class UniClipboard
{
    static string s_Text = "";

    public static void SetText(string text)
    {
        s_Text = text;
        Debug.Log("Clipboard: " + text);
    }

    public static string GetText()
    {
        return s_Text;
    }
}
