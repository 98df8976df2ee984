/*
 * Runs the startup arguments first, then each console line split on spaces, until -exit or end of
 * input.
 */
using System;

namespace MyTodoApp
{
    class Program
    {
        public static void Main(string[] args)
        {
            Arguments toDoList = new Arguments();
            do
            {
                toDoList.RunCommand(args);
                string input = Console.ReadLine();
                args = (input ?? "-exit").Split(' ');
            } while (args[0] != "-exit");
        }

    }
}
