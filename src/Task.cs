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
            // Every task is stored in the same fixed file name.
            this.theList = "TodoList.txt";
        }



    }
}
