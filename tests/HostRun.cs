using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Xunit.Sdk;

[assembly: HostRun.Cleanup]

// Runs the host program in this process on a data folder of its own, with the commands given in
// chunks, and returns what it printed during each chunk.
public sealed class HostRun
{
    /// <summary>
    /// The process id keeps test runs in separate processes from sharing or deleting each other's
    /// folders.
    /// </summary>
    static readonly string Root = Path.Combine(Path.GetTempPath(), "pingpong-tests-" + Environment.ProcessId);

    // After each test its data folders go: no test reads those of another.
    [AttributeUsage(AttributeTargets.All)]
    public sealed class Cleanup : BeforeAfterTestAttribute
    {
        public override void After(MethodInfo methodUnderTest)
        {
            // Deleting the root removes every folder made during the test, not only the one a
            // HostRun was asked about.
            if (Directory.Exists(Root)) Directory.Delete(Root, true);
        }
    }

    public readonly string Folder = Path.Combine(Root, Guid.NewGuid().ToString("N"));

    public string Log => File.ReadAllText(Path.Combine(Folder, "Player.log"));

    // Lines are read one at a time as the host asks for them, so a test can look at the game in between.
    public string Run(string args, IEnumerable<string> lines)
    {
        StringWriter output = new StringWriter();
        Program.Run(args.Split(' ', StringSplitOptions.RemoveEmptyEntries), new LineReader(lines), output, Folder);
        return output.ToString();
    }

    public string[] Run(string args, params string[] chunks)
    {
        StringWriter output = new StringWriter();
        List<int> marks = new List<int>();
        // A chunk's mark is taken only when the host asks for the line after that chunk's last
        // one, so the output written up to then belongs to that chunk.
        Program.Run(args.Split(' ', StringSplitOptions.RemoveEmptyEntries), new LineReader(Lines(chunks, output.GetStringBuilder(), marks)), output, Folder);
        string all = output.ToString();
        string[] parts = new string[chunks.Length];
        for (int i = 0, from = 0; i < chunks.Length; i++)
        {
            // If the host stops reading before asking past a chunk, that chunk has no mark and
            // takes the rest of the output.
            int to = i < marks.Count ? marks[i] : all.Length;
            parts[i] = all.Substring(from, to - from);
            from = to;
        }
        return parts;
    }

    static IEnumerable<string> Lines(string[] chunks, StringBuilder output, List<int> marks)
    {
        foreach (string chunk in chunks)
        {
            foreach (string line in chunk.Split('\n')) yield return line;
            marks.Add(output.Length);
        }
    }

    sealed class LineReader : TextReader
    {
        readonly IEnumerator<string> lines;

        public LineReader(IEnumerable<string> lines) { this.lines = lines.GetEnumerator(); }

        /// <summary>
        /// Null at the end tells the host the input is over, as with any TextReader.
        /// </summary>
        public override string ReadLine() => lines.MoveNext() ? lines.Current : null;
    }
}
