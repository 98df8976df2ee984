/*
 * Serves as the dialog for both creating and editing a task. An existing task, if one is given,
 * only prefills the date, contents and memo fields. The CompleteButtonEnabled property is
 * announced again whenever the date or contents change. On completion the window closes and then
 * passes the entered values to OnCompleteEvent subscribers. Cancel closes without calling them.
 */
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace MyTodoApp
{

    /// <summary>
    /// The date is always a value, because the caller checks for a selected date first.
    /// </summary>
    public delegate void OnCompleteEvent(System.DateTime date, string contents, string memo);

    public partial class TaskWindow : MetroWindow, INotifyPropertyChanged
    {
        private event OnCompleteEvent OnCompleteEvent_;

        /// <summary>
        /// Forwards subscriptions to the private event, so only this window can raise it.
        /// </summary>
        public event OnCompleteEvent OnCompleteEvent
        {
            add { OnCompleteEvent_ += value; }
            remove { OnCompleteEvent_ -= value; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public TaskWindow(bool addMode = true, Task task = null)
        {
            InitializeComponent();

            // Makes this window the binding source for the complete button, so bindings on it can
            // read CompleteButtonEnabled.
            CompleteButton.DataContext = this;

            if (addMode)
            {
                this.Title = "タスクを追加";
            }
            else
            {
                this.Title = "タスクを編集";
            }


            if (task != null)
            {
                TaskDate.SelectedDate = task.Date;
                TaskContents.Text = task.Contents;
                TaskMemo.Text = task.Memo;
            }

            // Both handlers raise the same property name, so any binding to CompleteButtonEnabled
            // reads it again.
            TaskDate.SelectedDateChanged += (s, e) => { NotifyPropertyChanged("CompleteButtonEnabled"); };
            TaskContents.TextChanged += (s, e) => { NotifyPropertyChanged("CompleteButtonEnabled"); };
        }

        /// <summary>
        /// Requires a selected date and non-empty contents; the memo may be empty.
        /// </summary>
        public bool CompleteButtonEnabled { get { return TaskDate.SelectedDate != null && TaskContents.Text.Length > 0; } }


        private void CreateNewTask(object sender, RoutedEventArgs e)
        {
            // The window is closed before the callback runs, but this method still goes on to
            // invoke subscribers.
            this.Close();
            if (OnCompleteEvent_ != null)
            {
                // A second check, so a null date never reaches subscribers, even if the button was
                // enabled wrongly.
                if (TaskDate.SelectedDate != null)
                {
                    OnCompleteEvent_(TaskDate.SelectedDate.Value, TaskContents.Text, TaskMemo.Text);
                }
            }
        }

        private void Cancel(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
