/*
 * Replaces numbered placeholders such as {0} with argument strings, then writes the message to the
 * Unity console, wrapping normal logs in a rich-text color tag.
 */
using UnityEngine;

public class TemplateLogger 
{
    public static void Log(string content,string color="#ffffff",params object[] objs)
    {
        string newContent = content;
        objs ??= new object[] { null };

        for (int i = 0; i < objs.Length; i++)
        {
            string rep = "{"+i+"}";
            // A null argument makes Replace delete its placeholder, so {0} vanishes; placeholders
            // beyond the argument count stay as written.
            newContent = newContent.Replace(rep,objs[i]?.ToString());
        }

        newContent = "<color="+color+">"+newContent+"</color>";
        Debug.Log(newContent);
    }

    public static void LogError(string content,params object[] objs)
    {
        string newContent = content;
        objs ??= new object[] { null };

        for (int i = 0; i < objs.Length; i++)
        {
            string rep = "{"+i+"}";
            newContent = newContent.Replace(rep,objs[i]?.ToString());
        }

        Debug.LogError(newContent);
    }
}
