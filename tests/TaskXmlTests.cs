/*
 * Round-trips a two-task list through XmlSerializer and a string, then compares each task's fields
 * in order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Xunit;
using Task = MyTodoApp.Task;

public class TaskXmlTests
{
    [Fact]
    public void TaskListComesBackFromXml()
    {
        var tasks = new List<Task>
        {
            new Task("buy milk", new DateTime(2026, 12, 13), "two bottles"),
            new Task("walk dog", new DateTime(2026, 12, 14), "") { IsCompleted = true },
        };
        var serializer = new XmlSerializer(typeof(List<Task>));
        var writer = new StringWriter();
        serializer.Serialize(writer, tasks);

        var loaded = (List<Task>)serializer.Deserialize(new StringReader(writer.ToString()));

        Assert.Equal(2, loaded.Count);
        for (int i = 0; i < 2; i++)
        {
            Assert.Equal(tasks[i].Date, loaded[i].Date);
            Assert.Equal(tasks[i].Contents, loaded[i].Contents);
            Assert.Equal(tasks[i].Memo, loaded[i].Memo);
            Assert.Equal(tasks[i].IsCompleted, loaded[i].IsCompleted);
        }
    }
}
