/*
 * Passes the given string to the operating system shell, which opens it with its default handler.
 */
using System.Diagnostics;
using UnityEngine;

public class OpenUrl : MonoBehaviour
{
	
	
	public void Open(string Url)
    {
        Process.Start(new ProcessStartInfo(Url) { UseShellExecute = true });
    }
	
}
