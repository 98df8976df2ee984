using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace MyTodoApp
{
    public class Arguments
    {
        public Arguments()
        {
        }

        /// <summary>
        /// Expects args already split on spaces; anything other than -a, -c, -l or -r in the first
        /// slot, including an empty string, prints the usage text.
        /// </summary>
        public void RunCommand(string[] args)
        {
            if (args.Length == 0)
            {
                ShowInfo();
                return;
            }
            else if (args[0] == "-a")
            {
                if (args.Length == 1)
                {
                    Console.WriteLine("Unable to add: no task provided");
                    return;
                }

                // Each word gets a trailing space, so "-a buy milk" stores "[ ] buy milk " with
                // one space at the end.
                StringBuilder sb = new StringBuilder();
                for (int i = 1; i < args.Length; i++)
                {
                    sb.Append(args[i] + " ");
                }
                AddTask(sb.ToString());

            }
            else if (args[0] == "-c")
            {
                if (args.Length == 1)
                {
                    Console.WriteLine("Unable to complete: no index or name provided");
                    return;
                }

                // Read once, only for the bounds check; completing never changes the line count,
                // so the count stays valid for the whole loop.
                List<string> list = FileToList("TodoList.txt");

                // Walks the indexes from the last argument back to the first; an invalid one
                // prints a message and the loop goes on to the next.
                for (int i = args.Length - 1; i > 0; i--)
                {

                    bool isParsed = Int32.TryParse(args[i], out var index);
                    if (!isParsed)
                    {
                        Console.WriteLine("Unable to complete: index is not a number");
                    }
                    else if (index < 1 || index > list.Count)
                    {
                        Console.WriteLine("Unable to complete: index is out of bound");
                    }
                    else
                    {
                        CompleteTask(index);
                        continue;
                    }
                }

            }
            else if (args[0] == "-l")
            {
                ListAll();
            }
            else if (args[0] == "-r")
            {
                if (args.Length == 1)
                {
                    Console.WriteLine("Unable to remove: no index or name provided");
                    return;
                }

                // Kept in step with the file by the RemoveAt below, so each later bounds check
                // sees the shrunk count.
                List<string> list = FileToList("TodoList.txt");

                for (int i = args.Length - 1; i > 0; i--)
                {

                    bool isParsed = int.TryParse(args[i], out var index);
                    if (!isParsed)
                    {
                        Console.WriteLine("Unable to remove: index is not a number");
                    }
                    else if (index < 1 || index > list.Count)
                    {
                        Console.WriteLine("Unable to remove: index is out of bound");
                    }
                    else
                    {
                        RemoveTask(index);
                        list.RemoveAt(index - 1);
                        continue;
                    }

                }


            }
            else
            {
                Console.WriteLine("Unsupported argument\n\n" +
                    "    -l  Lists all the tasks\n" +
                    "    -a  Adds a new task (type it next to the argument)\n" +
                    "    -r  Removes an task (type in the index of the task)\n" +
                    "    -c  Completes an task (type in the index of the task)\n" +
                    "    -exit  Exit editing the Todo List");
                return;

            }
        }

        public void ShowInfo()
        {
            Console.WriteLine("Todo List\n\n" +
            "Command Line Todo application\n=============================\n\n" +
            "Command line arguments:\n" +
            "    -l  Lists all the tasks\n" +
            "    -a  Adds a new task (type it next to the argument)\n" +
            "    -r  Removes an task (type in the index of the task)\n" +
            "    -c  Completes an task (type it next to the argument or just type the number of line where it's at)\n" +
            "    -exit  Exit editing the Todo List");
            return;
        }

        public void AddTask(string task)
        {
            Task newTask = new Task(task);

            // The newline is written explicitly, and the file is created if it does not exist yet.
            File.AppendAllText(newTask.theList, $"[ ] {task}\n");

        }

        public void ListAll()
        {
            List<string> lines = FileToList("TodoList.txt");

            if (lines.Count == 0)
            {
                Console.WriteLine("No todos for today:)");
            }
            else
            {
                for (int i = 0; i < lines.Count; i++)
                {
                    // Numbers are shown from 1, the same indexes -c and -r take.
                    Console.WriteLine((i + 1) + ". " + lines[i]);
                }
                return;
            }
        }

        public void RemoveTask(int index)
        {
            List<string> list = FileToList("TodoList.txt");
            // Remove drops the first line equal to the chosen one; with duplicate lines the
            // resulting contents are the same either way.
            list.Remove(list[index - 1]);
            ListToFile(list);

        }

        public void CompleteTask(int index)
        {
            List<string> list = FileToList("TodoList.txt");
            char[] chArr = list[index - 1].ToCharArray();
            // Position 1 is the space inside the leading "[ ]", so "[ ] buy milk" becomes "[x] buy
            // milk"; completing an already completed task leaves it unchanged.
            chArr[1] = 'x';
            list[index - 1] = new string(chArr);

            ListToFile(list);
        }


        public List<string> FileToList(string path)
        {
            string[] lines = File.Exists(path) ? File.ReadAllLines(path) : new string[0];
            return lines.ToList();
        }

        public void ListToFile(List<string> listOfLines)
        {
            // Overwrites the whole file with the given lines rather than appending.
            using (var writer = new StreamWriter("TodoList.txt"))
            {
                foreach (var line in listOfLines)
                {
                    writer.WriteLine(line);
                }
            }
        }

    }
}
