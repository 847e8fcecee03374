using System;
using System.Runtime.InteropServices;
class FromFileSample
{
  [DllImport("dgsdk.dll")]
    static extern int InitFile(string File);
  [DllImport("dgsdk.dll")]
    static extern string FileValue(int handle,
				   int sequentially);
  [DllImport("dgsdk.dll")]
    static extern void CloseH(int handle);
  public static void Main()
  {
    int handle;
    int i;
    handle=InitFile("./list.txt");
    // Only a positive handle counts as success, so zero or negative returns go to the failure
    // message and CloseH is never called for them.
    if (handle>0)
      {
	Console.WriteLine("Line\tValue");
	// Prints exactly 20 numbered rows, calling FileValue on the same handle with 0 each time,
	// whatever the file holds.
	for (i=0;i<20;i++)
	Console.WriteLine("{0}\t{1}",(i+1), FileValue(handle,0));
	CloseH(handle);
      }
    else
      Console.WriteLine("Could not allocate Handle for Fill Method");
  }
}
