using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.CoreUI.Helpers;
using DORLATO.Dashboard.TraceListeners.Commands;
using DORLATO.Dashboard.UI.Windows;
using MessageBox = System.Windows.MessageBox;
using DiagnosticSwitches = DORLATO.DashBoard.Core.DiagnosticSwitches;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.TraceListeners
    {
    /// <summary>
    /// Represent a window that displays trace entries.
    /// </summary>
    public partial class WindowTraceViewer : BaseWindow
        {
        #region "Constants and Locks"
        /// <summary>
        /// Default trace category.
        /// </summary>
        public const string DefaultCategory = "Debug";


        /// <summary>
        /// Lock for refreshing categories view filter.
        /// </summary>
        private static readonly object CategoriesFilterSyncObject;


        /// <summary>
        /// Lock for refreshing entries view filter.
        /// </summary>
        private static readonly object EntriesFilterSyncObject;
        #endregion


        #region "Dependency properties"
        /// <summary>
        /// Starts false only until the constructor sets it to true; ScrollTo and Watcher_Changed
        /// also require IsScrollBusy to be false before they scroll.
        /// </summary>
        public static readonly DependencyProperty AutoScrollProperty = DependencyProperty.Register("AutoScroll", typeof (bool), typeof (WindowTraceViewer), new UIPropertyMetadata (false));

        /// <summary>
        /// Defaults to true so every category that appears is selected at once; without that,
        /// CanShow(TraceEntry) would hide all entries of the new category.
        /// </summary>
        public static readonly DependencyProperty AutoSelectNewCategoriesProperty = DependencyProperty.Register("AutoSelectNewCategories", typeof (bool), typeof (WindowTraceViewer), new PropertyMetadata (true));

        public static readonly DependencyProperty EntriesProperty = DependencyProperty.Register("Entries", typeof (IList<TraceEntry>), typeof (WindowTraceViewer), new UIPropertyMetadata (null));

        public static readonly DependencyProperty CategoriesProperty = DependencyProperty.Register("Categories", typeof (IList<TraceCategory>), typeof (WindowTraceViewer), new UIPropertyMetadata (null));

        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof (TraceEntry), typeof (WindowTraceViewer), new UIPropertyMetadata (null));

        /// <summary>
        /// Every change of the text restarts a half-second debounce in OnCategoriesFilterChanged,
        /// so typing does not refresh the view on each key.
        /// </summary>
        public static readonly DependencyProperty CategoriesFilterProperty = DependencyProperty.Register("CategoriesFilter", typeof (string), typeof (WindowTraceViewer), new PropertyMetadata (null, CategoriesFilterChanged));

        public static readonly DependencyProperty EntriesFilterProperty = DependencyProperty.Register("EntriesFilter", typeof (string), typeof (WindowTraceViewer), new PropertyMetadata (null, EntriesFilterChanged));
        #endregion


        #region "Private fields"
        /// <summary>
        /// Set while the code changes category selection or refreshes the entries view, so that
        /// categories_SelectionChanged does not refresh once per added item or re-enter
        /// RefreshEntriesView.
        /// </summary>
        bool ignoreEntriesRefresh;

        /// <summary>
        /// Serializes reads of the file log reader by overlapping watcher events.
        /// </summary>
        private readonly object fileLogReaderSyncObject = new object();
        #endregion


        #region "Construction"
        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        static WindowTraceViewer()
            {
            CategoriesFilterSyncObject = new object();
            EntriesFilterSyncObject = new object();
            }

        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        public WindowTraceViewer()
            {
            // Factory.Instance can be null, for example when the designer builds the window;
            // Categories and Entries then stay null and any write or search would throw.
            if (Factory.Instance != null)
                {
                // Both lists are written from the trace queue and file-watcher threads and bound
                // to the UI, so they are created through the factory's thread-safe list.
                Categories = Factory.Instance.Lists.CreateThreadSafeList<TraceCategory>(true, true);
                Entries = Factory.Instance.Lists.CreateThreadSafeList<TraceEntry>(true, true);
                }

            // Set before InitializeComponent so the bindings created there already see auto
            // scrolling switched on.
            AutoScroll = true;

            InitializeComponent();
            }
        #endregion


        #region "Public properties"
        /// <summary>
        /// Gets or sets the categories.
        /// </summary>
        /// <value>The categories.</value>
        public IList<TraceCategory> Categories
            {
            get => (IList<TraceCategory>)GetValue(CategoriesProperty);
            set => SetValue(CategoriesProperty, value);
            }


        /// <summary>
        /// Gets or sets the entries.
        /// </summary>
        /// <value>The entries.</value>
        public IList<TraceEntry> Entries
            {
            get => (IList<TraceEntry>)GetValue(EntriesProperty);
            set => SetValue(EntriesProperty, value);
            }


        /// <summary>
        /// Gets or sets a value indicating whether [auto scroll].
        /// </summary>
        /// <value><c>true</c> if [auto scroll]; otherwise, <c>false</c>.</value>
        public bool AutoScroll
            {
            get => (bool)GetValue(AutoScrollProperty);
            set => SetValue(AutoScrollProperty, value);
            }


        /// <summary>
        /// Gets a value indicating whether [an internal scroll process is already running].
        /// </summary>
        protected bool IsScrollBusy { get; set; }


        /// <summary>
        /// Gets or sets a value indicating whether [auto select new categories].
        /// </summary>
        /// <value><c>true</c> if [auto select new categories]; otherwise, <c>false</c>.</value>
        public bool AutoSelectNewCategories
            {
            get => (bool)GetValue(AutoSelectNewCategoriesProperty);
            set => SetValue(AutoSelectNewCategoriesProperty, value);
            }


        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        /// <value>The selected item.</value>
        public TraceEntry SelectedItem
            {
            get => (TraceEntry)GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
            }


        /// <summary>
        /// Gets or sets the trace categories filter.
        /// </summary>
        /// <value>The categories filter.</value>
        public string CategoriesFilter
            {
            get => (string)GetValue(CategoriesFilterProperty);
            set => SetValue(CategoriesFilterProperty, value);
            }


        /// <summary>
        /// Gets or sets the trace entries filter.
        /// </summary>
        /// <value>The categories filter.</value>
        public string EntriesFilter
            {
            get => (string)GetValue(EntriesFilterProperty);
            set => SetValue(EntriesFilterProperty, value);
            }


        /// <summary>
        /// Gets or sets the file log reader.
        /// </summary>
        /// <value>The file log reader.</value>
        private StreamReader FileLogReader { get; set; }
        #endregion


        #region "Refresh the view"
        /// <summary>
        /// Categories searching is changed.
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private static void CategoriesFilterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
            if (d is WindowTraceViewer window)
                {
                // A 0.5 s delay collects fast keystrokes into one refresh; pressing Return calls
                // the same path with TimeSpan.Zero.
                window.OnCategoriesFilterChanged(TimeSpan.FromSeconds(0.5));
                }
            }


        /// <summary>
        /// Entries searching is changed.
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private static void EntriesFilterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
            if (d is WindowTraceViewer window)
                {
                window.OnEntriesFilterChanged(TimeSpan.FromSeconds(0.5));
                }
            }


        /// <summary>
        /// Called when categories filter is changed.
        /// </summary>
        private void OnCategoriesFilterChanged(TimeSpan delay)
            {
            // ExecuteLatest may run the procedure off the UI thread, so the view refresh is
            // marshalled back to the UI.
            Procedure procedure = () => TaskManager.InvokeInUI(RefreshCategoriesView);

            // The static sync object is the key that groups calls, so only the latest request for
            // each filter kind runs after the delay.
            TaskManager.ExecuteLatest(delay, CategoriesFilterSyncObject, procedure);
            }


        /// <summary>
        /// Called when entries filter is changed.
        /// </summary>
        private void OnEntriesFilterChanged(TimeSpan delay)
            {
            Procedure procedure = () => TaskManager.InvokeInUI(RefreshEntriesView);

            TaskManager.ExecuteLatest(delay, EntriesFilterSyncObject, procedure);
            }
        #endregion


        #region "Write line"
        /// <summary>
        /// Writes a line from a string to the trace window.
        /// </summary>
        /// <param name="message">The message.</param>
        public void WriteLine(string message)
            {
            WriteLine(message, DefaultCategory, false);
            }


        /// <summary>
        /// Writes a line from a string to the trace window.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="defaultCategory">The default category.</param>
        /// <param name="append">if set to <c>true</c> [append].</param>
        private void WriteLine(string message, string defaultCategory, bool append)
            {
            // Once the dispatcher is shutting down, UI invokes can no longer run; messages that
            // arrive late are dropped.
            if (Dispatcher.HasShutdownStarted)
                {
                // the application is closing, no need anymore to process the log entry
                return;
                }

            TraceEntry entry = TraceEntry.Parse(message);

            // A line with no parsed category continues the previous entry when append is set. For
            // example, a stack-trace line read from a file takes the category of the last entry.
            if (string.IsNullOrEmpty(entry.Category.Name))
                {
                if (append && Entries.Count > 0)
                    {
                    // Entries[Count - 1] is the most recent entry across all categories, not the
                    // last one of a given category.
                    entry.Category = Entries[Entries.Count - 1].Category;
                    }
                else
                    {
                    entry.Category.Name = defaultCategory;
                    }
                }
            else
                {
                // A line that names its own category always starts a new top-level entry, unless
                // IsSubEntry turns append back on below.
                append = false;
                }


            // Messages starting with '>', '<' or a space are folded into the latest entry of the
            // same category even when they carry their own category.
            if (IsSubEntry(entry))
                append = true;


            WriteLine(entry, append);
            }


        /// <summary>
        /// Determines whether the specified entry is a subentry.
        /// </summary>
        /// <param name="entry">The entry.</param>
        /// <returns></returns>
        private static bool IsSubEntry(TraceEntry entry)
            {
            // An empty or null message is never a sub-entry, and this check also guards the index
            // access below.
            if (string.IsNullOrEmpty(entry.Message))
                return false;

            char c0 = entry.Message[0];

            return c0 == '>' || c0 == '<' || c0 == ' ';
            }
        #endregion


        #region "Write line"
        /// <summary>
        /// Writes a <see cref="TraceEntry"/> to the trace window.
        /// </summary>
        /// <param name="entry">The message.</param>
        /// <param name="append">True to append data.</param>
        private void WriteLine(TraceEntry entry, bool append)
            {
            // The search goes back to the newest entry of this category. If the category has no
            // entries yet, the line becomes a top-level entry instead.
            if (append && TryGetPreviousEntry(Entries, entry.Category, out TraceEntry previousEntry))

                {
                // The shared category instance is reused so that Equals and Contains checks
                // against the selected items match by reference as well.
                entry.Category = previousEntry.Category;
                previousEntry.AddSubEntry(entry);
                }
            else
                {
                // IndexOf relies on TraceCategory equality. A parsed category that equals a known
                // one is replaced by the stored instance, which keeps its style and selection
                // state.
                int idx = Categories.IndexOf(entry.Category);

                if (idx == -1)
                    AddNewCategory(entry.Category);
                else
                    entry.Category = Categories[idx];

                Entries.Add(entry);

                // While ReadNewLines is loading a file IsScrollBusy is true, so the window does
                // not scroll once for every line read.
                if (CanAutoScroll())
                    {
                    UIInvoker.InvokeInApp(ScrollTo, entry);
                    }
                }
            }

        private bool TryGetPreviousEntry(IList<TraceEntry> entries, TraceCategory traceCategory, out TraceEntry previousEntry)
            {
            // Scans from the end, so the cost grows with the distance back to the last entry of
            // that category. With no match the whole list is scanned.
            for (int i = entries.Count - 1; i >= 0; i--)
                {
                if (entries[i].Category.Equals(traceCategory))
                    {
                    previousEntry = entries[i];
                    return true;
                    }
                }

            previousEntry = null;
            return false;
            }


        /// <summary>
        /// Adds a new trace category.
        /// </summary>
        private void AddNewCategory(TraceCategory category)
            {
            category.Style = StyleGenerator.NewStyle();
            // Every category is verbose except the default category and the exceptions switch, as
            // IsVerbose returns true when the name is not in the list.
            category.IsVerbose = IsVerbose(category, DefaultCategory, DiagnosticSwitches.Exceptions.DisplayName);

            Categories.Add(category);

            // The selection is changed on the UI thread, because AddNewCategory can run on a
            // background thread.
            TaskManager.InvokeInUI(() => CheckCategorySelection(category));
            }


        /// <summary>
        /// Selects the category in the categories list when new categories are auto selected.
        /// </summary>
        /// <param name="category"></param>
        void CheckCategorySelection(TraceCategory category)
            {
            if (AutoSelectNewCategories)
                {
                try
                    {
                    // Adding to SelectedItems raises SelectionChanged. The flag stops that from
                    // refreshing the entries view for every new category.
                    this.ignoreEntriesRefresh = true;
                    this.categories.SelectedItems.Add(category);
                    }
                finally
                    {
                    this.ignoreEntriesRefresh = false;
                    }
                }
            }


        /// <summary>
        /// check if the category is a verbose category.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="switches">The switches.</param>
        /// <returns>
        /// true if the category is a verbose category.
        /// </returns>
        private static bool IsVerbose(TraceCategory category, params string[] switches)
            {
            // Name comparison is ordinal and case-sensitive. A null category name never matches,
            // so such a category counts as verbose.
            return !switches.Any(swi => swi == category.Name);
            }
        #endregion


        #region "Clear"
        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
            {
            // Categories and entries are both cleared, so styles are generated again for
            // categories that reappear later.
            Categories.Clear();
            Entries.Clear();
            }
        #endregion


        #region "Factory"
        /// <summary>
        /// Create a new singleton instance: <see cref="WindowTraceViewer"/>.
        /// </summary>
        internal static WindowTraceViewer CreateInstanceTS()
            {
            // Returns null before the application is ready. Callers such as
            // WindowTraceListener.WriteToWindow must then drop the message.
            return UIInvoker.IsAppReady()
                ? UIInvoker.InvokeInApp(UnlockedCreateInstance)
                : null;
            }


        /// <summary>
        /// Unlocked create instance.
        /// </summary>
        /// <returns></returns>
        static WindowTraceViewer UnlockedCreateInstance()
            {
            WindowTraceViewer windows = new WindowTraceViewer();
            // Shown on the UI thread that created it, because the call arrives through
            // InvokeInApp.
            windows.Show();
            return windows;
            }
        #endregion


        #region "Events"
        /// <summary>
        /// Called when [load file click].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void LoadFile_Click(object sender, RoutedEventArgs e)
            {
            var openFileDialog = new System.Windows.Forms.OpenFileDialog();
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                Open(openFileDialog.FileName);
                }
            e.Handled = true;
            }


        /// <summary>
        /// Occurs when [drop].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DragEventArgs" /> instance containing the event data.</param>
        private void Window_Drop(object sender, DragEventArgs e)
            {
            // handle opening a file...
            var fileList = e.Data.GetData("FileName") as string[];

            // Only the first dropped file is opened. Data without the "FileName" format yields
            // null and is ignored.
            if (fileList != null && fileList.Length > 0)
                {
                Open(fileList[0]);
                }
            e.Handled = true;
            }


        /// <summary>
        /// Determines whether this instance can be active visual debug on the specified object.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="CanExecuteRoutedEventArgs" /> instance containing the event data.</param>
        private void DebugWindow_CanExecute(object sender, CanExecuteRoutedEventArgs e)
            {
            e.CanExecute = true;
            e.Handled = true;
            }


        /// <summary>
        /// Determines whether this instance can be active visual debug on the specified object.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="CanExecuteRoutedEventArgs" /> instance containing the event data.</param>
        private void UndebugWindow_CanExecute(object sender, CanExecuteRoutedEventArgs e)
            {
            e.CanExecute = true;
            e.Handled = true;
            }


        /// <summary>
        /// Determines whether this instance can be active visual debug on the specified object.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="CanExecuteRoutedEventArgs" /> instance containing the event data.</param>
        private void Clear_CanExecute(object sender, CanExecuteRoutedEventArgs e)
            {
            e.CanExecute = true;
            e.Handled = true;
            }


        /// <summary>
        /// Called when [execute visual debug].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ExecutedRoutedEventArgs" /> instance containing the event data.</param>
        private void DebugWindow_Executed(object sender, ExecutedRoutedEventArgs e)
            {
            // The Debug command turns visual tracing on at warning level through TraceWriter.
            TraceWriter.ActivateVisualDebug(TraceWriterLevel.Warning);
            e.Handled = true;
            }


        /// <summary>
        /// Called when [execute visual undebug].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ExecutedRoutedEventArgs" /> instance containing the event data.</param>
        private void UndebugWindow_Executed(object sender, ExecutedRoutedEventArgs e)
            {
            TraceWriter.DeactivateDebug();
            e.Handled = true;
            }


        /// <summary>
        /// Called when [execute clear].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ExecutedRoutedEventArgs" /> instance containing the event data.</param>
        private void Clear_Executed(object sender, ExecutedRoutedEventArgs e)
            {
            Clear();
            e.Handled = true;
            }

        #endregion


        #region "Filtering"
        /// <summary>
        /// Called when [categories filter].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Data.FilterEventArgs" /> instance containing the event data.</param>
        private void CategoriesCollectionViewSource_Filter(object sender, FilterEventArgs e)
            {
            var category = (TraceCategory)e.Item;
            e.Accepted = CanShow(category);
            }


        /// <summary>
        /// Called when [entries filter].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Data.FilterEventArgs" /> instance containing the event data.</param>
        private void EntriesCollectionViewSource_Filter(object sender, FilterEventArgs e)
            {
            var entry = (TraceEntry)e.Item;

            e.Accepted = CanShow(entry);
            }


        /// <summary>
        /// Determines whether this instance [can show] the specified category.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <returns>
        /// true if this instance [can show] the specified category; otherwise, false.
        /// </returns>
        private bool CanShow(TraceCategory category)
            {
            // no filter
            if (CategoriesFilter == null)
                return true;

            // Matching is a substring search that ignores case under the current culture. An empty
            // filter is not null, so every category with a non-null name is shown.
            return category != null && category.Name != null
                   && category.Name.IndexOf(CategoriesFilter, StringComparison.CurrentCultureIgnoreCase) >= 0;
            }


        /// <summary>
        /// Determines whether this instance [can show] the specified category.
        /// </summary>
        /// <param name="entry">The entry.</param>
        /// <returns>
        /// true if this instance [can show] the specified category; otherwise, false.
        /// </returns>
        private bool CanShow(TraceEntry entry)
            {
            // An entry is visible only when its category is selected in the list. This is why new
            // categories are selected automatically.
            if (entry == null || !this.categories.SelectedItems.Contains(entry.Category))
                return false;

            // no filter
            if (EntriesFilter == null)
                return true;

            // Matching is done on the entry's ToString text, so the filter can match any part of
            // the text that it renders.
            var message = Convert.ToString(entry);

            return message != null && message.IndexOf(EntriesFilter, StringComparison.CurrentCultureIgnoreCase) >= 0;
            }


        /// <summary>
        /// Category selection is changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Controls.SelectionChangedEventArgs" /> instance containing the event data.</param>
        private void categories_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
            {
            RefreshEntriesView();
            }


        /// <summary>
        /// Select all the entries.
        /// </summary>
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
            {
            SelectAllCategories();
            }


        /// <summary>
        /// Select all the entries.
        /// </summary>
        private void SelectAllCategories()
            {
            try
                {
                this.ignoreEntriesRefresh = true;
                // Adding the items one at a time with the flag set avoids a refresh per item; a
                // single refresh follows after the finally block.
                foreach (object item in this.categories.Items)
                    {
                    this.categories.SelectedItems.Add(item);
                    }
                }
            finally
                {
                this.ignoreEntriesRefresh = false;
                }

            RefreshEntriesView();
            }


        /// <summary>
        /// Refreshes the categories view.
        /// </summary>
        private void RefreshCategoriesView()
            {
            RefreshView("categoriesCvs");
            // After the category filter changes, the categories still shown are selected again, so
            // their entries do not disappear from view.
            SelectAllCategories();
            }


        /// <summary>
        /// Scroll to the end of the trace entries.
        /// </summary>
        private void RefreshEntriesView()
            {
            // Also prevents re-entry: refreshing the view can change the selection, and that would
            // call this method again.
            if (ignoreEntriesRefresh)
                return;

            try
                {
                this.ignoreEntriesRefresh = true;
                RefreshView("entriesCvs");

                // ScrollToEnd makes the same check, so this test only avoids an extra call.
                if (entriesListBox.Items.Count > 0)
                    {
                    ScrollToEnd();
                    }
                }
            finally
                {
                this.ignoreEntriesRefresh = false;
                }
            }


        /// <summary>
        /// Refreshes the specified named view.
        /// </summary>
        /// <param name="name">The name.</param>
        private void RefreshView(string name)
            {
            // The key must match a CollectionViewSource declared in the window's XAML resources; a
            // wrong name makes cvs null and throws.
            var cvs = Resources[name] as CollectionViewSource;

            // View is null until the CollectionViewSource has been bound to its source.
            if (cvs.View != null)
                {
                cvs.View.Refresh();
                }
            }


        /// <summary>
        /// Scroll to the end.
        /// </summary>
        private void ScrollToEnd()
            {
            if (entriesListBox.Items.Count == 0)
                return;

            // The last visible item is used, not the last item of Entries, because filtering can
            // hide the newest entries.
            ScrollTo((TraceEntry)entriesListBox.Items[entriesListBox.Items.Count - 1]);
            }


        /// <summary>
        /// Scroll to the specified entry.
        /// </summary>
        /// <param name="entry">The entry.</param>
        private void ScrollTo(TraceEntry entry)
            {
            // Hidden entries are not scrolled to. ScrollIntoView on an item that the filter
            // rejects would do nothing useful.
            if (CanAutoScroll() && CanShow(entry))
                {
                entriesListBox.ScrollIntoView(entry);
                }
            }


        /// <summary>
        /// Determines whether this instance [can executingEvent auto scroll].
        /// </summary>
        /// <returns></returns>
        private bool CanAutoScroll()
            {
            return AutoScroll && !IsScrollBusy;
            }
        #endregion


        #region "OpenFile"
        /// <summary>
        /// Opens the specified file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="watchChanges"> </param>
        public void Open(string fileName, bool watchChanges = true)
            {
            try
                {
                // The reader is opened before Clear, so a file that fails to open leaves the
                // current entries in place; the catch below shows the error.
                InitializeReader(fileName);

                Clear();
                ReadNewLines();

                // Selects all categories loaded from the file so their entries show, then
                // refreshes once.
                SelectAllCategories();

                if (watchChanges)
                    {
                    // Each call adds a new watcher and never disposes the ones before it. Watchers
                    // on files opened earlier keep calling ReadNewLines on the current reader.
                    WatchChanges(fileName);
                    }
                }
            catch (Exception e)
                {
                MessageBox.Show(e.Message);
                }
            }


        /// <summary>
        /// Initializes the file reader.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        private void InitializeReader(string fileName)
            {
            FileLogReader?.Close();

            // FileShare.ReadWrite lets the file be opened while another process is still writing
            // to it.
            FileStream fileStream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

            FileLogReader = new StreamReader(fileStream);
            }
        #endregion


        #region "Read lines"
        /// <summary>
        /// Reads the new lines.
        /// </summary>
        private void ReadNewLines()
            {
            try
                {
                // Blocks auto scrolling for each line during a bulk read; the caller scrolls once
                // afterwards.
                this.IsScrollBusy = true;
                // The reader keeps its position, so each call only reads the lines added since the
                // last read.
                while (!FileLogReader.EndOfStream)
                    {
                    string line = FileLogReader.ReadLine();
                    // append is true, so lines without a category become sub-entries of the
                    // previous entry.
                    WriteLine(line, DefaultCategory, true);
                    }
                }
            finally
                {
                this.IsScrollBusy = false;
                }
            }


        /// <summary>
        /// Watches the changes.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        private void WatchChanges(string fileName)
            {
            FileSystemWatcher watcher = new FileSystemWatcher();

            // The watcher's Path is the file's directory and its Filter is the file name alone, so
            // only changes to that one file raise events.
            watcher.Path = Path.GetDirectoryName(fileName);
            watcher.Filter = Path.GetFileName(fileName);
            watcher.Changed += Watcher_Changed;
            watcher.EnableRaisingEvents = true;
            }


        /// <summary>
        /// Watchers the changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="FileSystemEventArgs" /> instance containing the event data.</param>
        private void Watcher_Changed(object sender, FileSystemEventArgs e)
            {
            try
                {
                // Runs on a FileSystemWatcher thread-pool thread. Several Changed events can
                // overlap, so their reads of the same reader run one at a time.
                lock (fileLogReaderSyncObject)
                    {
                    ReadNewLines();
                    }

                if (CanAutoScroll())
                    {
                    UIInvoker.InvokeInApp(ScrollToEnd);
                    }
                }
            catch (Exception ex)
                {
                // Errors are traced rather than thrown, because an exception on the watcher thread
                // has no caller to catch it.
                TraceWriter.WriteException(TraceWriterLevel.Warning, DiagnosticSwitches.Exceptions, ex);
                }
            }
        #endregion


        #region "Copy"
        /// <summary>
        /// Determines whether this instance [can executingEvent].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="CanExecuteRoutedEventArgs" /> instance containing the event data.</param>
        private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
            {
            e.CanExecute = true;
            e.Handled = true;
            }


        /// <summary>
        /// Called when [executingEvent].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ExecutedRoutedEventArgs" /> instance containing the event data.</param>
        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
            {
            CopyEntries(entriesListBox);
            e.Handled = true;
            }


        /// <summary>
        /// Copies the entries to the clipboard.
        /// </summary>
        /// <param name="listBox">The list box.</param>
        private static void CopyEntries(System.Windows.Controls.ListBox listBox)
            {
            var sb = new StringBuilder();

            var idx = 0;

            // Items are walked in their view order, so the copied text follows the list order
            // rather than the order in which the user selected the items.
            foreach (var o in listBox.Items)
                {
                if (listBox.SelectedItems.Contains(o))
                    {
                    sb.Append(Convert.ToString(o));
                    idx++;

                    // The loop stops after the last selected item, so the copied text has no
                    // trailing newline.
                    if (idx == listBox.SelectedItems.Count)
                        break;

                    sb.AppendLine();
                    }
                }

            // Clipboard.SetText throws when the text is empty, for example when nothing is
            // selected.
            Clipboard.SetText(sb.ToString());
            }
        #endregion


        #region "Search"
        /// <summary>
        /// Searches the specified text.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="KeyEventArgs" /> instance containing the event data.</param>
        private void categoriesFilter_KeyUp(object sender, KeyEventArgs e)
            {
            if (e.Key == Key.Return)
                {
                OnCategoriesFilterChanged(TimeSpan.Zero);
                }
            }


        private void entriesFilter_KeyUp(object sender, KeyEventArgs e)
            {
            if (e.Key == Key.Return)
                {
                OnEntriesFilterChanged(TimeSpan.Zero);
                }
            }

        private void searchText_KeyUp(object sender, KeyEventArgs e)
            {
            if (e.Key != Key.Return)
                return;

            // Shift+Return searches backwards, and Return alone searches forwards.
            if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
                {
                Execute(GuiCommands.SearchPrevious);
                }
            else
                {
                Execute(GuiCommands.SearchNext);
                }
            }


        private void Execute(ICommand command)
            {
            // The command is routed with this window as the target, so the window's
            // CommandBindings handle it.
            CommandsHelper.ExecuteCommand(command, null, this);
            }


        /// <summary>
        /// Determines whether this instance [can executingEvent search next] the specified sender.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="CanExecuteRoutedEventArgs" /> instance containing the event data.</param>
        private void SearchNext_CanExecute(object sender, CanExecuteRoutedEventArgs e)
            {
            e.CanExecute = Entries.Count > 0;
            e.Handled = true;
            }


        /// <summary>
        /// Determines whether this instance [can executingEvent search] the specified sender.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="CanExecuteRoutedEventArgs"/> instance containing the event data.</param>
        private void SearchPrevious_CanExecute(object sender, CanExecuteRoutedEventArgs e)
            {
            e.CanExecute = Entries.Count > 0;
            e.Handled = true;
            }


        /// <summary>
        /// Occurs when [search next executingEvent].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ExecutedRoutedEventArgs"/> instance containing the event data.</param>
        private void SearchNext_Executed(object sender, ExecutedRoutedEventArgs e)
            {
            SearchNext();
            e.Handled = true;
            }


        /// <summary>
        /// Occurs when [search executingEvent].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ExecutedRoutedEventArgs"/> instance containing the event data.</param>
        private void SearchPrevious_Executed(object sender, ExecutedRoutedEventArgs e)
            {
            SearchPrevious();
            e.Handled = true;
            }


        /// <summary>
        /// Searches the next.
        /// </summary>
        private void SearchNext()
            {
            // IndexOf returns -1 when nothing is selected, so the search then starts at index 0.
            int start = Entries.IndexOf(SelectedItem) + 1;

            for (int j = start; j < Entries.Count; j++)
                {
                if (CanSelect(Entries[j]))
                    return;
                }
            }


        /// <summary>
        /// Searches the previous.
        /// </summary>
        private void SearchPrevious()
            {
            // When nothing is selected, start is set to Count, so the backward search begins at
            // the last entry.
            int start = Entries.IndexOf(SelectedItem);

            if (start == -1)
                start = Entries.Count;

            start--;

            for (int j = start; j >= 0; j--)
                {
                if (CanSelect(Entries[j]))
                    return;
                }
            }


        /// <summary>
        /// Determines whether this instance [can select] the specified entry.
        /// </summary>
        /// <param name="entry">The entry.</param>
        /// <returns>
        /// <c>true</c> if this instance [can select] the specified entry; otherwise, <c>false</c>.
        /// </returns>
        private bool CanSelect(TraceEntry entry)
            {
            // Only entries that pass the category and text filters can be found, so a match hidden
            // by a filter is skipped.
            if (CanShow(entry) && IsMatch(entry))
                {
                SelectedItem = entry;
                entriesListBox.ScrollIntoView(entry);

                return true;
                }

            return false;
            }


        /// <summary>
        /// Determines whether this instance is match the specified entry.
        /// </summary>
        /// <param name="entry">The entry.</param>
        /// <returns><c>true</c> if this instance is match the specified entry; otherwise, <c>false</c>.</returns>
        private bool IsMatch(TraceEntry entry)
            {
            if (IsMatch(entry, this.searchText.Text))
                return true;

            // A match inside a sub-entry selects the parent entry, because sub-entries are not
            // items of their own in the list.
            if (entry.SubEntries != null)
                {
                foreach (TraceEntry subEntry in entry.SubEntries)
                    {
                    if (IsMatch(subEntry, this.searchText.Text))
                        return true;
                    }
                }

            return false;
            }


        /// <summary>
        /// Determines whether this instance is match the specified entry.
        /// </summary>
        /// <param name="entry">The entry.</param>
        /// <param name="text"></param>
        /// <returns><c>true</c> if this instance is match the specified entry; otherwise, <c>false</c>.</returns>
        private bool IsMatch(TraceEntry entry, string text)
            {
            var message = Convert.ToString(entry);
            // An empty search text matches every entry, as IndexOf returns 0 for an empty string.
            return message != null && message.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0;
            }
        #endregion

        }
    }
