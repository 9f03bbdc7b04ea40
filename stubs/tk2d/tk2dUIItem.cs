// Stands in for 2D Toolkit's tk2dUIItem: a button that sends its down, up and click messages to a target object.
using System.Reflection;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
    public GameObject sendMessageTarget;
    public string SendMessageOnDownMethodName = "";
    public string SendMessageOnUpMethodName = "";
    public string SendMessageOnClickMethodName = "";

    // Host: a press and release on the button.
    public void SimulateClick()
    {
        Send(SendMessageOnDownMethodName);
        Send(SendMessageOnUpMethodName);
        Send(SendMessageOnClickMethodName);
    }

    // The method by name on every script of the target (private too), with this item when it takes one parameter.
    void Send(string method)
    {
        if (string.IsNullOrEmpty(method) || sendMessageTarget == null) return;
        bool received = false;
        foreach (Component c in sendMessageTarget.components.ToArray())
        {
            if (!(c is MonoBehaviour b)) continue;
            MethodInfo m = Engine.FindMethod(b.GetType(), method, -1);
            if (m == null || m.GetParameters().Length > 1) continue;
            received = true;
            Engine.Call(b, m, this);
        }
        if (!received) Debug.LogWarning("SendMessage " + method + " has no receiver on " + sendMessageTarget.name);
    }
}
