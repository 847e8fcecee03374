/*
 * Loads a project file through the native dgsdk.dll library and prints its rules, each rule's
 * table name and each rule item's column name. Project, rule and item are reached through Int32
 * handles, where zero means the call failed and GetError(0) gives the message. Handles are taken
 * from their parent handle (project, then rule, then item) and closed from the innermost out.
 */
using System;

class ProjectAPISample
{
     /// <summary>
     /// Each extern binds to the function of the same name exported by dgsdk.dll.
     /// </summary>
     [System.Runtime.InteropServices.DllImport("dgsdk.dll")]
     private static extern Int32 LoadProject(String FileName);

     [System.Runtime.InteropServices.DllImport("dgsdk.dll")]
     private static extern Int32 nRules(Int32 handle);

     [System.Runtime.InteropServices.DllImport("dgsdk.dll")]
     private static extern Int32 GetRule(Int32 handle, Int32 order);

     [System.Runtime.InteropServices.DllImport("dgsdk.dll")]
     private static extern String GetRuleProperty(Int32 handle, Int32 property);

     [System.Runtime.InteropServices.DllImport("dgsdk.dll")]
     private static extern Int32 nRuleItems(Int32 handle);

     [System.Runtime.InteropServices.DllImport("dgsdk.dll")]
     private static extern Int32 GetRuleItem(Int32 handle, Int32 order);

     [System.Runtime.InteropServices.DllImport("dgsdk.dll")]
     private static extern String GetItemProperty(Int32 handle, Int32 property);

     [System.Runtime.InteropServices.DllImport("dgsdk.dll")]
     private static extern void CloseProject(Int32 handle);

     [System.Runtime.InteropServices.DllImport("dgsdk.dll")]
     private static extern void CloseRule(Int32 handle);

     [System.Runtime.InteropServices.DllImport("dgsdk.dll")]
     private static extern void CloseItem(Int32 handle);

     [System.Runtime.InteropServices.DllImport("dgsdk.dll")]
     private static extern String GetError(Int32 handle);

    public static void Main()
    {
        Int32 RuleHandle, ItemHandle, ProjectHandle;
        String TableName, ColumnName;
        String FileName = "./testproject.dgp";
        int i,j;

        // A zero handle means the load failed, so nothing else is queried.
        ProjectHandle = LoadProject(FileName);

        if (ProjectHandle == 0)  {
           Console.WriteLine("Error open project {0} [{1}]", FileName, GetError(0));
        } else {
           Console.WriteLine("Project '{0}' loaded and contains {1} rule(s):", FileName, nRules(ProjectHandle));
           // The bound calls nRules again on each pass rather than using the count printed above.
           for( i=0; i<nRules(ProjectHandle); i++) {
               RuleHandle = GetRule(ProjectHandle, i);
               if (RuleHandle == 0) {
                   Console.WriteLine("Error get rule [{0}]", GetError(0));
               } else {
                  // The sample prints property 1 of a rule as the table name, and property 1 of an
                  // item as the column name.
                  TableName = GetRuleProperty(RuleHandle, 1);
                  Console.WriteLine("   Rule #{0} for table '{1}' contains {2} item(s)",i+1, TableName, nRuleItems(RuleHandle));

                  for ( j=0; j<nRuleItems(RuleHandle); j++) {
                      ItemHandle = GetRuleItem(RuleHandle, j);
                      ColumnName = GetItemProperty(ItemHandle, 1);
                      Console.WriteLine("      Item #{0} for column '{1}'",j+1, ColumnName);
                      // Each item handle is closed before the next item is requested.
                      CloseItem(ItemHandle);
                  }
               }
               CloseRule(RuleHandle);
           }

           // This is reached only when the project loaded, after every rule has been visited.
           CloseProject(ProjectHandle);
       }
   }
}
