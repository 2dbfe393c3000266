/*
 * Colored text console. Log appends each line of a message inside rich-text color tags and drops
 * the oldest lines beyond maxLines. When the main field is hidden, it shows the message in a
 * backup field for two seconds instead.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using System.IO;
using System;

public class OutputController : MonoBehaviour
{
    public enum MessageType
    {
        Error,      //RED
        Output,     //WHITE
        Input       //GREY
    }

    public static OutputController instance
    {
        get;
        private set;
    }

    public Text textField, backupField;
    public int maxLines;
    int currentLines;

    public string errorColor = "#ff0000ff", outputColor = "#ffffffff", inputColor = "#999999ff";

    public void Awake()
    {
        instance = this;
    }

    public void Log(string s, MessageType type)
    {
        string color;
        switch (type)
        {
            case MessageType.Error: color = errorColor; break;
            case MessageType.Output: color = outputColor; break;
            case MessageType.Input: color = inputColor; break;
            // Reached only by a value outside the three named message types.
            default: color = "#00ff00ff"; break;
        }

        if (textField.isActiveAndEnabled)
        {
            // The length difference is the number of characters in all the removed newlines, and
            // dividing it by the newline's length counts them. For example, "a" + NewLine + "b"
            // holds one newline and adds two lines.
            int lineCount = s.Length - s.Replace(Environment.NewLine, string.Empty).Length;
            // Counts every line the message adds.
            currentLines += lineCount / Environment.NewLine.Length + 1;

            while (currentLines > maxLines)
            {
                currentLines--;
                // Removes text up to and including the first newline after the text's start
                // (lines begin with one), i.e. the oldest line.
                int index = textField.text.IndexOf(Environment.NewLine, 1);
                textField.text = textField.text.Substring(index + Environment.NewLine.Length);
            }

            StringReader str = new StringReader(s);
            string line;
            // ReadLine returns null after the last line, which is not appended.
            while ((line = str.ReadLine()) != null)
            {
                textField.text += Environment.NewLine;
                textField.text += "<color=" + color + ">" + line + "</color>";
            }
        }
        else
        {
            // Stopping the earlier timer gives the new message a full two seconds before it is
            // hidden.
            StopAllCoroutines();
            backupField.enabled = true;
            backupField.text = "<color=" + color + ">" + s + "</color>";
            StartCoroutine(WaitForClose(2f));
        }
    }

    IEnumerator WaitForClose(float s)
    {
        // WaitForSeconds counts scaled time, so the backup text stays shown for as long as Game
        // has Time.timeScale set to 0.
        yield return new WaitForSeconds(s);
        backupField.enabled = false;
    }
}
