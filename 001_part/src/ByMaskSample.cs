using System;
using System.Runtime.InteropServices;

class ByMaskSample
{
    // InitMask get a handle of a pattern generator store on this dll
    [DllImport("dgsdk.dll", EntryPoint = "InitMask")]
    static private extern int InitMask(string mask);

    // MaskValue get current value of the pattern and increments the current value
    [DllImport("dgsdk.dll", EntryPoint = "MaskValue")]
    static private extern String MaskValue(Int32 handle);

    // CloseH release the handle when it's not needed
    [DllImport("dgsdk.dll", EntryPoint = "CloseH")]
    static private extern void CloseH(Int32 handle);

    /// <summary>
    /// The handle is released only after all values are read.
    /// </summary>
    public static void Main()
    {
        // it gets a handle for the pattern "Aa{5} Aa{7}"
        Int32 Hg = InitMask("Aa{5} Aa{7}");
        // Only a positive handle is treated as valid; zero or a negative result means the library
        // gave no generator, so nothing is read or closed.
        if (Hg > 0)
        {
            // Reads 20 values of the pattern
            Console.WriteLine("Line\tValue");
            for (int i = 0; i < 20; i++)
            {
                // Each call returns the current value and then advances the generator, so the
                // twenty rows come out in sequence.
                Console.WriteLine("{0}\t{1}", i+1, MaskValue(Hg));
            }

            // free the handle given
            CloseH(Hg);
        }
        else
        {
            Console.WriteLine("Could not allocate Handle for Fill Method");
        }
    }
}
