/*
 * Shows Windows Forms file and folder pickers and hands the chosen path back to the caller.
 * OpenFile and SaveFile share one generic routine that preselects an existing path, applies the
 * filter string and writes the selection back through the ref parameter only when the user
 * confirms. BrowseFolder returns the folder path directly instead.
 */
using System;
using System.Windows;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Resources.UI;
using System.Windows.Forms;
using System.IO;

namespace DORLATO.Dashboard.UI.Helpers
{
	
	public class DialogHelper
	{
	    public static bool OpenFile(ref string path, string filters)
	    {
	        return GetFileName<OpenFileDialog>(ref path, filters);
	    }

        public static bool SaveFile(ref string path, string filters)
        {
            return GetFileName<SaveFileDialog>(ref path, filters);
        }

        /// <summary>
        /// A new FD is constructed for each call and disposed by the using block; on cancel, path
        /// keeps the value it came in with.
        /// </summary>
        static bool GetFileName<FD>(ref string path, string filters)
            where FD : FileDialog, new()
        {
            using (FD dialog = new FD())
            {
                // Only an existing file is preselected, so a path to a missing file leaves the
                // dialog's name box empty.
                if (File.Exists(path))
                    dialog.FileName = path;

                dialog.Filter = filters;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    path = dialog.FileName;
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Returns the chosen folder, and an empty string on cancel.
        /// </summary>
        public static string BrowseFolder(bool showNewFolderButton, Environment.SpecialFolder specialFolder)
		{
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.RootFolder = specialFolder;
                dialog.ShowNewFolderButton = showNewFolderButton;
                if (dialog.ShowDialog() == DialogResult.OK)
                    return dialog.SelectedPath;

                return String.Empty;
            }
		}
        
    }
}
