using UnityEngine;

/// <summary>
/// Inspector note shown above a field.
/// </summary>
public class MessageAttribute : PropertyAttribute
{
    public string message;

    public MessageAttribute(string message)
    {
        this.message = message;
    }
}
