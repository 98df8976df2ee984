using System;
using System.IO;
using MyTodoApp;
using Xunit;

// The console program works on TodoList.txt in the working folder, which is one per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ConsoleTests : IDisposable
{
    /// <summary>
    /// These initializers run before the constructor body, so the old folder and writer are saved
    /// before they are replaced.
    /// </summary>
    private readonly string oldFolder = Directory.GetCurrentDirectory();
    private readonly string folder = Directory.CreateTempSubdirectory().FullName;
    private readonly TextWriter oldOut = Console.Out;
    private readonly StringWriter output = new StringWriter();

    public ConsoleTests()
    {
        Directory.SetCurrentDirectory(folder);
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(oldOut);
        Directory.SetCurrentDirectory(oldFolder);
        // The working folder is restored first, because deleting the current directory can fail.
        Directory.Delete(folder, true);
    }

    /// <summary>
    /// The list file is written only when a list is passed, so the first Run in
    /// ListNumbersTasksFromOne sees no file at all.
    /// </summary>
    private string Run(string line, string todoList = null)
    {
        if (todoList != null)
        {
            File.WriteAllText("TodoList.txt", todoList);
        }
        // The buffer is emptied so the return value holds only this command's output.
        output.GetStringBuilder().Clear();
        // An empty line must give no arguments, since "".Split(' ') yields one empty string.
        new Arguments().RunCommand(line.Length == 0 ? new string[0] : line.Split(' '));
        return output.ToString();
    }

    [Fact]
    public void NoArgumentShowsHelp()
    {
        Assert.StartsWith("Todo List\n", Run(""));
    }

    [Fact]
    public void AddAppendsUncheckedTask()
    {
        Run("-a buy milk", "[ ] walk dog\n");
        // Each added word is followed by a space, so "-a buy milk" stores "[ ] buy milk ".
        Assert.Equal("[ ] walk dog\n[ ] buy milk \n", File.ReadAllText("TodoList.txt"));
    }

    [Fact]
    public void ListNumbersTasksFromOne()
    {
        Assert.Equal("No todos for today:)\n", Run("-l"));
        Assert.Equal("No todos for today:)\n", Run("-l", ""));
        Assert.Equal("1. [ ] buy milk \n2. [ ] walk dog \n", Run("-l", "[ ] buy milk \n[ ] walk dog \n"));
    }

    [Fact]
    public void CompleteMarksNumberedTask()
    {
        Run("-c 2", "[ ] buy milk \n[ ] walk dog \n");
        Assert.Equal("[ ] buy milk \n[x] walk dog \n", File.ReadAllText("TodoList.txt"));
    }

    [Fact]
    public void RemoveDeletesEveryNumberedTask()
    {
        Run("-r 1 3", "[ ] buy milk \n[ ] walk dog \n[ ] cook \n");
        Assert.Equal("[ ] walk dog \n", File.ReadAllText("TodoList.txt"));
        // The first 2 removes "walk dog", which leaves one task, so the second 2 is out of bound.
        Assert.Equal("Unable to remove: index is out of bound\n", Run("-r 2 2", "[ ] buy milk \n[ ] walk dog \n"));
        Assert.Equal("[ ] buy milk \n", File.ReadAllText("TodoList.txt"));
    }

    [Fact]
    public void UnknownArgumentIsUnsupported()
    {
        Assert.StartsWith("Unsupported argument\n", Run("-x"));
    }

    [Fact]
    public void TypedExitEndsProgram()
    {
        TextReader oldIn = Console.In;
        // The input adds one task and then types -exit, so Main must return for the test to
        // finish.
        Console.SetIn(new StringReader("-a buy milk\n-exit\n"));
        try
        {
            Program.Main(new string[0]);
        }
        finally
        {
            Console.SetIn(oldIn);
        }
        Assert.Equal("[ ] buy milk \n", File.ReadAllText("TodoList.txt"));
    }

    [Theory]
    [InlineData("-a", "Unable to add: no task provided")]
    [InlineData("-c", "Unable to complete: no index or name provided")]
    [InlineData("-c x", "Unable to complete: index is not a number")]
    [InlineData("-c 2", "Unable to complete: index is out of bound")]
    [InlineData("-r", "Unable to remove: no index or name provided")]
    [InlineData("-r x", "Unable to remove: index is not a number")]
    [InlineData("-r 0", "Unable to remove: index is out of bound")]
    public void BadCommandSaysWhyAndLeavesListAsItWas(string line, string message)
    {
        // "-c 2" and "-r 0" fail on a one-task list, which shows that numbering starts at 1.
        Assert.Equal(message + "\n", Run(line, "[ ] buy milk \n"));
        Assert.Equal("[ ] buy milk \n", File.ReadAllText("TodoList.txt"));
    }
}
