/*
 * Creates four value generators in a native library that each differ from the first in one
 * argument, prints ten tab-separated rows that take one value from every generator per row, and
 * then closes them.
 */
using System;
using System.Runtime.InteropServices;

class FromListSample
{ [DllImport("dgsdk.dll")]
    static extern int InitIncremental(int Start, int Step, int UseEach, int CycleLength) ;
  [DllImport("dgsdk.dll")]
    static extern string IncrementalValue(int handle) ;
  [DllImport("dgsdk.dll")]
    static extern void CloseH(int handle) ;
  public static void Main()
    { int A = InitIncremental( 1, 1, 1, 0);
      int B = InitIncremental( 1, 2, 1, 0);
      int C = InitIncremental( 1, 1, 3, 0);
      int D = InitIncremental( 1, 1, 1, 5);
      // A handle at or below zero counts as a failed allocation, so the table is skipped.
      if( A>0 && B>0 && C>0 && D>0)
        { Console.WriteLine("Line\tStep 1\tStep 2\tEach 3\tCycle 5");
          for( int n=0 ; n<10  ;n++ )
            { Console.WriteLine("{0}\t{1}\t{2}\t{3}\t{4}" ,n+1,
                                IncrementalValue(A),IncrementalValue(B),
                                IncrementalValue(C),IncrementalValue(D) ) ;
            } ;
          // Handles are closed only after all ten rows have been read.
          CloseH(A);CloseH(B);CloseH(C);CloseH(D);
        }
      else Console.Write("Could not allocate handles for Fill Method\n");
    }
} ;
