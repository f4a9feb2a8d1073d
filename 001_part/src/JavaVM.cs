/*
 * Declares five static entry points imported from a native library named "jni"; each returns an
 * int, and only GetEnv takes an argument, an int version.
 */
using System.Runtime.InteropServices;

public class JavaVM
{
	[DllImport("jni", EntryPoint="DestroyJavaVM")]
	public static extern int DestroyJavaVM ();
	
	[DllImport("jni", EntryPoint="AttachCurrentThread")]
	public static extern int AttachCurrentThread ();
	
	[DllImport("jni", EntryPoint="DetachCurrentThread")]
	public static extern int DetachCurrentThread ();
	
	[DllImport("jni", EntryPoint="GetEnv")]
	public static extern int GetEnv (int version);
	
	[DllImport("jni", EntryPoint="AttachCurrentThreadAsDaemon")]
	public static extern int AttachCurrentThreadAsDaemon ();
}
