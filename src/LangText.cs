using UnityEngine;

/// <summary>
/// Attach to a label so its Identifier names the translated text.
/// </summary>
public class LangText : MonoBehaviour
{
    // This is the identifier for the translated message text
    public string Identifier; 
}
