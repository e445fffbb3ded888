/*
 * Stores named values, each as its own encrypted file in one folder, and keeps an in-memory list
 * of the names. Get, Set and Delete each build a new PersistentElement, pointed by GetDirectory
 * into Folder under both configuration roots. Only the list of names is shared state and guarded
 * by a lock, while file work runs outside it. The list is rebuilt from the local-user directory
 * whenever Folder is set, on start and after DeleteAll, and each rebuild raises Refreshed. Every
 * call reports its action through ElementActionDone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Library;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// Named values kept each in its own encrypted file (PersistentElement) of one folder, under
    /// the local user configuration folder. Get gives the default value of the type for a name
    /// that has no file. The names are read from the folder on start and kept up to date by Set
    /// and Delete.
    /// </summary>
    internal sealed class MultiplePersistentsElements : MinimalService, IMultiplePersistentsElementsHelper
    {
        /// <summary>
        /// Extensions are compared in lower case, so ".XML" counts too, and a name that has both
        /// files is listed once.
        /// </summary>
        private static readonly string[] ElementExtensions = { ".dorlato", ".xml" };
        /// <summary>
        /// Guards only the names list; the loading, saving and deleting of files happen outside it.
        /// </summary>
        private readonly object syncRoot = new object();
        private readonly List<string> names = new List<string>();
        private string folder;

        public override string FriendlyName
        {
            get { return "Persistent elements"; }
        }

        public ITaskManager TaskManager { get; set; }

        /// <summary>
        /// The folder of the files, relative to the configuration folders (or absolute).
        /// </summary>
        public string Folder
        {
            get { return folder; }
            set
            {
                folder = value;
                // Setting the folder rescans at once, so the names match the new folder even
                // before the service starts.
                RefreshNames();
            }
        }

        public IList<string> ElementsNames
        {
            get
            {
                lock (syncRoot)
                {
                    // Callers get a copy, so DeleteAll can iterate it while Delete removes entries
                    // from the real list.
                    return new List<string>(names);
                }
            }
        }

        public event EventHandler Refreshed;

        public event EventHandler<ElementActionEventArgs<string>> ElementActionDone;

        public TResult Get<TResult>(string name)
        {
            // No element is cached, so every Get reads the file again.
            var element = CreateElement<TResult>(name);
            element.Load();
            // Select is reported even when the file does not exist.
            OnElementActionDone(name, DataObjectMethodType.Select);
            // A missing file or an empty element yields the default, so Get<int> of an unknown
            // name returns 0.
            return element.IsElementLoadedFromFile && element.Element != null ? element.Element.Value : default(TResult);
        }

        public void Set<T>(string name, T element)
        {
            var persistent = CreateElement<T>(name);
            persistent.Element = new PersistentValue<T> { Value = element };
            // The file is saved before the list changes, so if Save throws, the names stay as they
            // were and no event is raised.
            persistent.Save();

            bool added;
            lock (syncRoot)
            {
                // The action type follows the list: a name's first Set reports Insert, and any
                // repeat reports Update.
                added = !names.Contains(name);
                if (added)
                {
                    names.Add(name);
                }
            }

            OnElementActionDone(name, added ? DataObjectMethodType.Insert : DataObjectMethodType.Update);
        }

        public void Delete(string name)
        {
            // The value type does not matter for deletion, so object is used.
            CreateElement<object>(name).Delete();
            lock (syncRoot)
            {
                // Removing an unknown name changes nothing, but the Delete event is still raised.
                names.Remove(name);
            }

            OnElementActionDone(name, DataObjectMethodType.Delete);
        }

        public void DeleteAll()
        {
            foreach (string name in ElementsNames)
            {
                Delete(name);
            }

            // The rescan lists any matching files left in the folder that were not in the known
            // names, and raises Refreshed.
            RefreshNames();
        }

        protected override void OnStarted()
        {
            // The names are loaded before the base start runs, so anything reacting to the start
            // already sees them.
            RefreshNames();
            base.OnStarted();
        }

        private void RefreshNames()
        {
            var found = new List<string>();
            // Only the local-user directory is scanned; files that exist only under the all-users
            // root are not listed.
            string directory = GetDirectory(Factory.Instance.LocalUserConfigurationPath);
            if (!string.IsNullOrEmpty(directory) && Directory.Exists(directory))
            {
                foreach (string file in Directory.GetFiles(directory))
                {
                    string extension = Path.GetExtension(file);
                    string name = Path.GetFileNameWithoutExtension(file);
                    if (Array.IndexOf(ElementExtensions, extension.ToLowerInvariant()) >= 0 && !found.Contains(name))
                    {
                        found.Add(name);
                    }
                }
            }

            // The folder is scanned outside the lock and the list is swapped in one step, so
            // readers never see it half filled.
            lock (syncRoot)
            {
                names.Clear();
                names.AddRange(found);
            }

            // Refreshed is raised after every rescan, even when the names did not change.
            EventHandler handler = Refreshed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private PersistentElement<PersistentValue<T>> CreateElement<T>(string name)
        {
            var element = new PersistentElement<PersistentValue<T>> { FileName = name, Name = name };
            // Both default roots of the element are redirected into Folder.
            element.LocalUserDirectory = GetDirectory(element.LocalUserDirectory);
            element.AllUsersDirectory = GetDirectory(element.AllUsersDirectory);
            return element;
        }

        private string GetDirectory(string root)
        {
            if (string.IsNullOrEmpty(folder))
            {
                return root;
            }

            // With root "C:\Cfg" and folder "Profiles" this gives "C:\Cfg\Profiles"; an empty root
            // gives "Profiles"; an empty folder leaves the root unchanged. An absolute folder wins
            // over the root in Path.Combine.
            return string.IsNullOrEmpty(root) ? folder : Path.Combine(root, folder);
        }

        private void OnElementActionDone(string name, DataObjectMethodType action)
        {
            EventHandler<ElementActionEventArgs<string>> handler = ElementActionDone;
            if (handler != null)
            {
                handler(this, new ElementActionEventArgs<string> { Element = name, ActionType = action });
            }
        }
    }
}
