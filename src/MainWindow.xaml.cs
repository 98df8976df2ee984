/*
 * Keeps the to-do list in memory and shows a filtered, date-sorted view of it in a grid. Tasks and
 * view settings are read from XML files when the window is built and written back when it closes.
 * Those files go in the working folder, or in a per-process folder under the user's AppData when
 * the working folder cannot be written. Every change to a task, filter or search text ends in
 * Update, which rebuilds the grid's source from the full list. Edits go through a TaskWindow
 * dialog that returns its values by callback.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Xml.Serialization;
using MahApps.Metro.Controls;
using Microsoft.Win32;
using MyTodoApp;
using MyTodoApp.Properties;

namespace MyTodoApp
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : MetroWindow
    {

        /// <summary>
        /// Probes write access by creating and removing a "dummy" folder of a fresh name in the
        /// current directory, so no folder already there is taken for it and deleted; the path
        /// argument is not used, so the probe always targets the working folder.
        /// </summary>
        private bool AccessCheck(string path)
        {
            string dummy = "dummy" + Guid.NewGuid().ToString("N");
            try
            {
                Directory.CreateDirectory(dummy);
            }
            catch
            {
                // 作成できなかった場合はアクセスエラーとみなす
                return false;
            }

            // 作成できた場合はフォルダを削除し、アクセスエラーではないと返す
            if (Directory.Exists(dummy))
            {
                Directory.Delete(dummy, true);
            }
            return true;
        }

        /// <summary>
        /// The probe runs again on every call, so each lookup briefly creates and deletes a folder
        /// in the working directory.
        /// </summary>
        private string GetFullPath(string fileName)
        {
            string currentDirectory = Directory.GetCurrentDirectory();
            if (!AccessCheck(currentDirectory))
            {
                // AppDataにアプリケーションのディレクトリを作成
                string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                string processName = Process.GetCurrentProcess().ProcessName;
                string settingPath = Path.Combine(appDataPath, processName);

                if (!Directory.Exists(settingPath))
                {
                    Directory.CreateDirectory(settingPath);
                }

                // The folder is named after the running process, so two executables with different
                // names keep separate files.
                return Path.Combine(settingPath, fileName);
            }

            // A bare name resolves against the current directory when the file is opened.
            return fileName;
        }

        // タスクリスト
        private readonly List<Task> taskList_;

        public MainWindow()
        {
            InitializeComponent();

            Closed += MainWindow_Closed;

            // Starts empty so the window still works when no saved list exists; a loaded list
            // replaces it below.
            taskList_ = new List<Task>();

            if (File.Exists(GetFullPath("taskList.xml")))
            {
                // xmlファイルからロード
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(List<Task>));
                using (StreamReader streamReader = new StreamReader(GetFullPath("taskList.xml"), new UTF8Encoding(false)))
                {
                    // Replaces the empty list wholesale; the field can be assigned here because
                    // this is the constructor.
                    taskList_ = (List<Task>)xmlSerializer.Deserialize(streamReader);
                    streamReader.Close();
                }
            }

            // Settings are applied before the filter events are hooked up below, so setting the
            // controls here does not trigger a refresh through those handlers.
            if (File.Exists(GetFullPath("appSettings.xml")))
            {
                // 設定のロード
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(AppSettings));
                using (StreamReader streamReader = new StreamReader(GetFullPath("appSettings.xml"), new UTF8Encoding(false)))
                {
                    AppSettings appSettings = (AppSettings)xmlSerializer.Deserialize(streamReader);
                    streamReader.Close();

                    // The saved value is an index, so it only maps to the same filter while the
                    // list items keep their order.
                    DateFilter.SelectedIndex = appSettings.DateFilterIndex;
                    ShowComplets.IsChecked = appSettings.ShowComplets;
                }
            }

            dataGrid.MouseDoubleClick += DataGrid_MouseDoubleClick;


            // コンテキストメニュー処理
            MenuItem deleteMenu = new MenuItem();
            deleteMenu.Header = "削除";
            deleteMenu.Click += Delete_Click;

            MenuItem editMenu = new MenuItem();
            editMenu.Header = "編集";
            editMenu.Click += EditMenu_Click;

            ContextMenu contextMenu = new ContextMenu();
            contextMenu.Items.Add(deleteMenu);
            contextMenu.Items.Add(editMenu);

            dataGrid.ContextMenu = contextMenu;

            // 月・週リストのイベント追加
            DateFilter.SelectionChanged += DateFilter_SelectionChanged;
            ShowComplets.Checked += ShowComplets_Checked;
            ShowComplets.Unchecked += ShowComplets_Unchecked;

            // Needed for the first display, since no filter event has fired yet.
            Update();
        }

        private void ShowComplets_Unchecked(object sender, RoutedEventArgs e)
        {
            Update();
        }

        private void ShowComplets_Checked(object sender, RoutedEventArgs e)
        {
            Update();
        }

        private void DateFilter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Update();
        }

        private void EditMenu_Click(object sender, RoutedEventArgs e)
        {
            // The double-click handler ignores its event argument, so passing null is enough to
            // reuse it.
            DataGrid_MouseDoubleClick(sender, null);
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            // The confirmation is asked before the selection is checked.
            if (MessageBox.Show("本当に削除しますか？", "削除の確認", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {

                if (dataGrid.SelectedItem == null) return;

                var selectedTask = dataGrid.SelectedItem as Task;
                if (selectedTask != null)
                {
                    // The grid shows a copy of the list, so the task is removed from the master
                    // list and the view is rebuilt.
                    taskList_.Remove(selectedTask);
                    StatusText.Text = "タスク:「" + selectedTask.Contents + "」を削除しました。";
                    Update();
                }
            }
        }

        private void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (dataGrid.SelectedItem == null) return;

            var selectedTask = dataGrid.SelectedItem as Task;
            if (selectedTask != null)
            {
                // The dialog gets the task itself, only to prefill its fields.
                TaskWindow taskWindow = new TaskWindow(false, selectedTask);
                taskWindow.OnCompleteEvent += delegate (System.DateTime dateTime, string contents, string memo)
                {
                    // The grid item is the same object held in the task list, so updating it in
                    // place changes the stored task too.
                    selectedTask.Date = dateTime;
                    selectedTask.Contents = contents;
                    selectedTask.Memo = memo;

                    StatusText.Text = "タスク:「" + selectedTask.Contents + "」を編集しました。";
                    Update();
                };
                // Blocks until the dialog closes; the callback only runs when the dialog's
                // complete action fires.
                taskWindow.ShowDialog();
            }
        }

        private void MainWindow_Closed(object sender, EventArgs e)
        {
            // タスクリストの保存
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(List<Task>));
            // Passing false overwrites the file, and UTF-8 without a byte order mark matches the
            // encoding used to read it back.
            StreamWriter streamWriter = new StreamWriter(GetFullPath("taskList.xml"), false, new UTF8Encoding(false));
            xmlSerializer.Serialize(streamWriter, taskList_);
            streamWriter.Close();

            // 設定の保存
            AppSettings appSettings = new AppSettings();
            // Only the index and the checkbox state are kept; the search text is not saved.
            appSettings.DateFilterIndex = DateFilter.SelectedIndex;
            appSettings.ShowComplets = ShowComplets.IsChecked.Value;

            XmlSerializer xmlAppSettingsSerializer = new XmlSerializer(typeof(AppSettings));
            StreamWriter streamAppSettingsWriter = new StreamWriter(GetFullPath("appSettings.xml"), false, new UTF8Encoding(false));
            xmlAppSettingsSerializer.Serialize(streamAppSettingsWriter, appSettings);
            streamAppSettingsWriter.Close();
        }

        private void Update()
        {
            // A new collection is assigned each time, so the grid rebinds to it.
            dataGrid.ItemsSource = new ReadOnlyCollection<Task>(FilterTaskList());
        }

        private List<Task> FilterTaskList()
        {
            // Starts with every task and removes those that fail a filter, so the filters combine
            // as AND conditions.
            List<Task> tmpList = new List<Task>();
            foreach (Task task in taskList_)
            {
                tmpList.Add(task);
            }

            foreach (Task task in taskList_)
            {
                // When the selected item is not a ListBoxItem, no filter in this loop runs and
                // every task stays in the list.
                var item = DateFilter.SelectedItem as ListBoxItem;
                if (item != null)
                {
                    switch (item.Tag as string)
                    {
                        case "All":
                            break;
                        case "Today":
                            // Only the calendar day is compared, so a task due at any time today
                            // passes.
                            if (task.Date.Date != System.DateTime.Today)
                            {
                                tmpList.Remove(task);
                            }
                            break;
                        case "Week":
                            {
                                CultureInfo current = CultureInfo.CurrentCulture;
                                System.Globalization.Calendar calendar = current.Calendar;
                                // Week numbers come back every year, so the date must also lie
                                // within six days of today; weeks start on Sunday and week 1 is
                                // the first with at least four days in the new year.
                                int currentWeek = calendar.GetWeekOfYear(System.DateTime.Today, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Sunday);
                                int dateWeek = calendar.GetWeekOfYear(task.Date, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Sunday);

                                // For example, if today is a Wednesday, a task dated next Sunday
                                // is removed even though it is four days away, because weeks begin
                                // on Sunday.
                                if (currentWeek != dateWeek || Math.Abs((task.Date.Date - System.DateTime.Today).Days) > 6)
                                {
                                    tmpList.Remove(task);
                                }
                            }
                            break;
                    }

                    // Removal is harmless if an earlier filter already dropped the task, because
                    // List.Remove just returns false.
                    if (!(bool)ShowComplets.IsChecked)
                    {
                        if (task.IsCompleted)
                        {
                            tmpList.Remove(task);
                        }
                    }

                    // The match is case-sensitive and ordinal, and a task is kept if the text
                    // appears in its contents, its memo, or its date.
                    if (SearchText.Text.Length > 0)
                    {
                        if (!task.Contents.Contains(SearchText.Text) && !task.Memo.Contains(SearchText.Text))
                        {

                            // The date is matched as the current culture formats it by default,
                            // including the time of day.
                            if (!task.Date.ToString().Contains(SearchText.Text))
                            {
                                tmpList.Remove(task);
                            }
                        }
                    }
                }
            }

            // Ascending by date, so the earliest task comes first.
            tmpList.Sort((a, b) =>
            {
                return a.Date.CompareTo(b.Date);
            });

            return tmpList;
        }

        /// <summary>
        /// A new Task is added only through the callback, so cancelling the dialog leaves the list
        /// unchanged.
        /// </summary>
        private void AddTaskButtonClick(object sender, RoutedEventArgs e)
        {
            TaskWindow taskWindow = new TaskWindow(true, null);
            taskWindow.OnCompleteEvent += delegate (System.DateTime dateTime, string contents, string memo) {
                taskList_.Add(new Task(contents, dateTime, memo));
                StatusText.Text = "タスク:「" + contents + "」を作成しました。";
                Update();
            };
            taskWindow.ShowDialog();
        }

        /// <summary>
        /// Runs after the two-way binding has set IsCompleted, so the refresh already sees the new
        /// state; the message names the task of the row clicked.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            var checkBox = sender as CheckBox;
            if (checkBox != null)
            {
                if (checkBox.DataContext == null) return;

                var selectedTask = checkBox.DataContext as Task;
                if (selectedTask != null)
                {
                    if ((bool)checkBox.IsChecked)
                    {
                        StatusText.Text = "タスク:「" + selectedTask.Contents + "」を完了状態にしました。";
                    }
                    else
                    {
                        StatusText.Text = "タスク:「" + selectedTask.Contents + "」を未完了状態にしました。";
                    }
                }
            }
            // Runs even when the sender is not a checkbox; when completed tasks are hidden, a task
            // that was just ticked disappears from the grid here.
            Update();
        }

        private void SearchText_Changed(object sender, TextChangedEventArgs e)
        {
            // Refilters on every keystroke.
            Update();
        }

    }
}
