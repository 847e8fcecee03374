using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Xunit;

// Each sample is started as its users start it, `dotnet run` in a folder, and its output is read.
public class SampleTests
{
    /// <summary>
    /// The compiler fills in this file's path, so two levels up is the folder holding the sample
    /// projects.
    /// </summary>
    static string Root([CallerFilePath] string file = "") => Path.GetDirectoryName(Path.GetDirectoryName(file));

    static string[] Run(string part, string folder = null)
    {
        // With --no-build the samples must already be built, and --project lets the working folder
        // differ from the project folder.
        var start = new ProcessStartInfo("dotnet", $"run --no-build --project \"{Path.Combine(Root(), part)}\"")
        { WorkingDirectory = folder ?? Path.Combine(Root(), part), RedirectStandardOutput = true };
        using var process = Process.Start(start);
        // The output is read to the end before waiting, so a sample that fills the pipe cannot
        // block on a wait that never returns.
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return output.Split('\n', StringSplitOptions.RemoveEmptyEntries);
    }

    // The values of a "Line\tValue" table, whose rows must be numbered 1 to 20.
    static string[] Values(string[] lines)
    {
        Assert.Equal("Line\tValue", lines[0]);
        Assert.Equal(Enumerable.Range(1, 20).Select(n => n.ToString()), lines.Skip(1).Select(l => l.Split('\t')[0]));
        return lines.Skip(1).Select(l => l.Split('\t')[1]).ToArray();
    }

    static void DrawnFrom(string[] values, string[] allowed)
    {
        Assert.All(values, v => Assert.Contains(v, allowed));
        // At least two distinct values are required, so a sample that repeats one value fails.
        Assert.True(values.Distinct().Count() > 1, "all 20 values are the same");
    }

    /// <summary>
    /// A fresh empty folder holds none of the data files the sample opens by relative path, so only
    /// this error line may appear.
    /// </summary>
    static void FailsWithout(string part) =>
        Assert.Equal(new[] { "Could not allocate Handle for Fill Method" }, Run(part, Directory.CreateTempSubdirectory().FullName));

    [Fact]
    public void MaskCountsInSequence() =>
        Assert.Equal(Enumerable.Range(0, 20).Select(i => "Aaaaaa Aaaaaaa" + (char)('a' + i)), Values(Run("001_part")));

    [Fact]
    public void FileValuesAreLinesOfListTxt()
    {
        DrawnFrom(Values(Run("002_part")), File.ReadAllLines(Path.Combine(Root(), "002_part/list.txt")));
        FailsWithout("002_part");
    }

    [Fact]
    public void LibraryValuesAreCountriesOfLibraryMdb()
    {
        DrawnFrom(Values(Run("003_part")), new[] { "France", "Japan", "Brazil", "Canada", "Egypt", "India", "Kenya", "Mexico", "Norway", "Peru", "Spain", "Vietnam" });
        FailsWithout("003_part");
    }

    [Fact]
    public void IncrementalSequences() =>
        Assert.Equal(new[] { "Line\tStep 1\tStep 2\tEach 3\tCycle 5" }.Concat(Enumerable.Range(1, 10)
            .Select(n => $"{n}\t{n}\t{2 * n - 1}\t{(n - 1) / 3 + 1}\t{(n - 1) % 5 + 1}")), Run("004_part"));

    [Fact]
    public void ListValuesAreDrawnFromTheList() =>
        DrawnFrom(Values(Run("005_part")), new[] { "a", "b" }.SelectMany(p => Enumerable.Range(1, 10).Select(n => p + n * 10)).ToArray());

    [Fact]
    public void ProjectListsRulesAndItems()
    {
        Assert.Equal(new[]
        {
            "Project './testproject.dgp' loaded and contains 2 rule(s):",
            "   Rule #1 for table 'Customers' contains 3 item(s)",
            "      Item #1 for column 'Id'",
            "      Item #2 for column 'Name'",
            "      Item #3 for column 'City'",
            "   Rule #2 for table 'Orders' contains 3 item(s)",
            "      Item #1 for column 'Id'",
            "      Item #2 for column 'CustomerId'",
            "      Item #3 for column 'Total'",
        }, Run("006_part"));
        Assert.StartsWith("Error open project ./testproject.dgp [cannot open ./testproject.dgp", Run("006_part", Directory.CreateTempSubdirectory().FullName).Single());
    }
}
