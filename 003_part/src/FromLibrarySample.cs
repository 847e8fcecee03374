/*
 * Opens a handle on the "Countries" item of library.mdb through the native dgsdk.dll, prints
 * twenty numbered values read from it, then closes that handle.
 */
using System;
using System.Runtime.InteropServices;

class FromLibrarySample
{
	[DllImport("dgsdk.dll")]
	private static extern Int32 InitLibrary(String Library, String Item);
	[DllImport("dgsdk.dll")]
	private static extern String LibraryValue(Int32 handle, Int32 sequentially);
	[DllImport("dgsdk.dll")]
	private static extern void CloseH(Int32 handle);

	public static void Main()
	{
		Int32 handle;
		int i = 0;

		handle = InitLibrary("library.mdb", "Countries");
		// A handle of zero or less counts as failure, so nothing is read or closed.
		if (handle > 0)
		{
			System.Console.WriteLine("Line\tValue");
			for (i = 0; i < 20; i++)
				System.Console.WriteLine("{0}\t{1}", i + 1, LibraryValue(handle, 0));
			CloseH(handle);
		}
		else
			System.Console.WriteLine("Could not allocate Handle for Fill Method");
	}
}
