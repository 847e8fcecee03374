/*
 * Passes a twenty-entry string array and its length to a native library to get a handle, prints
 * twenty numbered values read from that handle, then closes it. A handle of zero or less prints an
 * error instead.
 */
using System;
using System.Runtime.InteropServices;

class FromListSample
{
  [DllImport("dgsdk.dll")]
  static extern int InitList(int values, string[] list);
  [DllImport("dgsdk.dll")]
  static extern string ListValue(int handle, int sequentially);
  [DllImport("dgsdk.dll")]
  static extern void CloseH(int handle);

  public static void Main()
  {  
    string[] list = new string[20];
    
    list[0]="a10";
    list[1]="a20";
    list[2]="a30";
    list[3]="a40";
    list[4]="a50";
    list[5]="a60";
    list[6]="a70";
    list[7]="a80";
    list[8]="a90";
    list[9]="a100";
    list[10]="b10";
    list[11]="b20";
    list[12]="b30";
    list[13]="b40";
    list[14]="b50";
    list[15]="b60";
    list[16]="b70";
    list[17]="b80";
    list[18]="b90";
    list[19]="b100";

    int handle;
    // Using list.Length keeps the count passed in step with the array, here 20.
    handle= InitList (list.Length, list);
    if (handle > 0)
    {  
    Console.WriteLine("Line\tValue");

    for (int i=0; i< 20; i++)
    { 
    // Twenty draws, one per table row, all from this handle.
    Console.WriteLine("{0}\t{1}", i+1, ListValue (handle, 0));
    }

    // This runs only when the handle was positive, after all reads.
    CloseH(handle);
    }

    else
    {
    Console.WriteLine("Could not allocate Handle for Fill Method");
    }

  }

}
