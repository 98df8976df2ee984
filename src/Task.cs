/*
 * Holds one task's text and done flag, plus the file name AddTask appends to; Contents and
 * IsCompleted are property views over the theTask and isDone fields.
 */
using System;
using System.Threading.Tasks;

namespace MyTodoApp
{
    public class Task
    {
        public string theList;
        public bool isDone;
        public string theTask;

        public Task(string theTask)
        {
            this.isDone = false;
            this.theTask = theTask;
            this.theList = "TodoList.txt";
        }

        // The window app's task; XmlSerializer needs the parameterless constructor to read
        // taskList.xml back.
        public Task()
        {
        }

        /// <summary>
        /// Leaves theList null, since only the one-argument constructor sets it.
        /// </summary>
        public Task(string contents, DateTime date, string memo)
        {
            this.Contents = contents;
            this.Date = date;
            this.Memo = memo;
        }

        public DateTime Date { get; set; }

        public string Contents { get { return theTask; } set { theTask = value; } }

        public string Memo { get; set; }

        public bool IsCompleted { get { return isDone; } set { isDone = value; } }



    }
}
