/*
 * Application update payload listing the files to update. Length and Cancelled are left out of
 * XML.
 */
using System.Collections.Generic;
using DORLATO.Dashboard.Core.Common;

namespace DORLATO.Dashboard.Core.BusinessEntities.Updates
{
    public class ApplicationUpdateInfo : UpdateInfo
    {
        public List<FileUpdateInfo> Files { get; set; }

        [System.Xml.Serialization.XmlIgnore()]
        public long Length
        {
            get
            {
                // Null or empty Files gives 0. For example, two files of 100 and 300 bytes with
                // only the second marked for download give 300.
                if (IsEmpty)
                    return 0;
                long value = 0;
                foreach (FileUpdateInfo fileInfo in Files)
                    if (fileInfo.Selected.ShouldDownload)
                        value += fileInfo.Remote.Length;
                return value;
            }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public override bool IsEmpty
        {
            get { return Files == null || Files.Count == 0; }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public bool Cancelled { get; set; }

        /// <summary>
        /// Files must be non-null. Links Length to each file so that a change on a file's selected
        /// or remote part notifies Length.
        /// </summary>
        public void LinkLength()
        {
            foreach (FileUpdateInfo info in Files)
            {
                // Detaching before attaching means repeated calls leave one handler per part
                // instead of piling up duplicates.
                info.Selected.PropertyChanged -= file_PropertyChanged;
                info.Remote.PropertyChanged -= file_PropertyChanged;
                info.Selected.PropertyChanged += file_PropertyChanged;
                info.Remote.PropertyChanged += file_PropertyChanged;
            }
        }

        void file_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnPropertyChanged("Length");
        }
    }
}
