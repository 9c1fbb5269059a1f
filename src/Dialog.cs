/*
 * Minimal dialog whose SetText writes a string into the referenced UI Text.
 */
using UnityEngine;

public class Dialog : MonoBehaviour
{
	public GameObject text;
    public void SetText( string str )
    {
        text.GetComponent<UnityEngine.UI.Text>().text = str;
    }
}
