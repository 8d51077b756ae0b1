/*
 * On Start, calls functions from a native plugin named BundleTest and logs what they return,
 * turning the returned char pointer into a managed string.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class BundleTest : MonoBehaviour {
    [DllImport("BundleTest")]
    private static extern float GetFloat();
    [DllImport("BundleTest")]
    private static extern int GetInt();
    [DllImport("BundleTest")]
    private static extern float AddToFloats(float a, float b);
    [DllImport("BundleTest")]
    private static extern System.IntPtr GetString();

    // Start is called before the first frame update
    void Start() {
        Debug.Log("Bundle GetInt " + GetInt());
        Debug.Log("Bundle AddFloats(2.21f, 3.21f) " + AddToFloats(2.21f, 3.21f));
        // PtrToStringAnsi copies the characters; the native memory behind the pointer is not
        // released here.
        Debug.Log("Bundle GetString " + Marshal.PtrToStringAnsi(GetString()));
    }
}
