/*
 * Wraps an OpenFileDialog so that callers set a directory, a filter and a preferred extension as
 * properties, call ShowDialog, then read FileName and Dialogresult. The filter is written with ':'
 * between a description and its pattern and '|' between entries. SetDefaultFileType rewrites it
 * into the standard pipe format, with the preferred entry moved first.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.VisualBasic;

namespace QuaneLio
{
    public class RoOpenFileDialog
    {
        string initialDirectory;
        string filter;
        string defaultfilter;
        string fileName;
        DialogResult dialogresult;
        /// <summary>
        /// Created once in the constructor and reused by each ShowDialog call.
        /// </summary>
        OpenFileDialog selectFile;

        public RoOpenFileDialog()
        {
            selectFile = new OpenFileDialog();
        }
        public DialogResult ShowDialog()
        {
            selectFile.InitialDirectory = initialDirectory;
            // Settings are read at show time, so properties changed after construction still
            // apply.
            selectFile.Filter = SetDefaultFileType(filter, defaultfilter);
            dialogresult = selectFile.ShowDialog();

            //set file path if filepath was chosen
            if (dialogresult == DialogResult.OK)
            {
                fileName = selectFile.FileName;
            }
            //clear file path otherwise
            else
            {
                // Cancel or any other non-OK result clears FileName, so a stale path from an
                // earlier selection is not reported.
                fileName = "";
            }

            return dialogresult;
        }
        /// <summary>
        /// Any missing input, a default not found as a substring, or a filter without ':' gives
        /// "All files|*.*". When several entries contain the default, the last one wins. Example:
        /// "Text:*.txt|Images:*.png" with "*.png" puts index 1 first, giving
        /// "Images|*.png|Text|*.txt". Because OpenFileDialog selects the first filter by default,
        /// that entry is preselected.
        /// </summary>
        public static string SetDefaultFileType(string p_filter, string p_defaultFilterExtension)
        {
            // invalid entry
            if (string.IsNullOrEmpty(p_defaultFilterExtension) || string.IsNullOrEmpty(p_filter) || !p_filter.Contains(p_defaultFilterExtension) || !p_filter.Contains(":"))
                return "All files|*.*";

            string newFilter = "";
            string[] items = p_filter.Split('|');
            int defaultIndex = 0;
            for (int i = 0; i < items.Length; i++)
            {
                if (items[i].Contains(p_defaultFilterExtension))
                {
                    defaultIndex = i;
                    newFilter = items[i].Replace(":", "|");
                }
            }

            // build new filter
            for (int i = 0; i < items.Length; i++)
            {
                if (i != defaultIndex)
                    newFilter += "|" + items[i].Replace(":", "|");
            }

            return newFilter;
        }

        #region [ Properties ]

        public string InitialDirectory
        {
            get
            {
                return initialDirectory;
            }
            set
            {
                initialDirectory = value;
            }
        }

        public string Filter
        {
            get
            {
                return filter;
            }
            set
            {
                filter = value;
            }
        }

        public string FileName
        {
            get
            {
                return fileName;
            }
            set
            {
                fileName = value;

            }
        }

        public string Defaultfilter
        {
            get
            {
                return defaultfilter;
            }
            set
            {
                defaultfilter = value;
            }
        }

        public DialogResult Dialogresult
        {
            get
            {
                return dialogresult;
            }
            set
            {
                dialogresult = value;
            }
        }
        #endregion
    }
}
