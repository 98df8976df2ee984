/*
 * Holds the saved date filter choice and whether completed tasks show.
 */
namespace MyTodoApp
{
    public class AppSettings
    {
        public int DateFilterIndex { get; set; }
        public bool ShowComplets { get; set; }
    }
}
