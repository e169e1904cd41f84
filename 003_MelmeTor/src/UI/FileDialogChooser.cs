/*
 * Lets the user pick a folder, or a file to open or save, through modal dialogs, and returns the
 * chosen path or null when the dialog is cancelled. Folders go through the Windows Forms folder
 * browser, and files go through the Microsoft.Win32 open and save dialogs. The public helpers only
 * fix a suggested file name, a default extension, a filter and an optional start folder. They then
 * hand over to the private ChooseRead and ChooseWrite, which build and show the dialog. Every
 * public member is virtual and can be overridden.
 */
using System;
using Microsoft.Win32;
using MelmeTor.IO;
using System.IO;
using System.Windows.Forms;

namespace MelmeTor.UI
{
    public class FileDialogChooser
    {
        public virtual string ChooseDir()
        {
            return ChooseDir(null);
        }

        /// <summary>
        /// The start folder is applied only when it is non-empty and exists on disk. Otherwise the
        /// browser opens at its default selection under the Desktop root. Any result other than OK,
        /// such as Cancel, yields null.
        /// </summary>
        public virtual string ChooseDir(string startFolder)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            dlg.RootFolder = Environment.SpecialFolder.Desktop;
            if (!string.IsNullOrEmpty(startFolder) && Directory.Exists(startFolder))
            {
                dlg.SelectedPath = startFolder;
            }
            DialogResult dr = dlg.ShowDialog();
            if (dr == DialogResult.OK)
            {
                return dlg.SelectedPath;
            }
            return null;
        }

        public virtual string ChooseReadZIP()
        {
            return ChooseRead("", "*.zip", "ZIP files (*.zip)|*.zip|All files (*.*)|*.*", null);
        }

        /// <summary>
        /// Default extension is FileUtils.POT while the filter lists four PowerPoint types, so a
        /// typed name without an extension gets that default.
        /// </summary>
        public virtual string ChooseReadPPTOrPOT()
        {
            return ChooseRead("", FileUtils.POT, "PPT / PPTX / POT / POTX files (*.ppt, *.pptx, *.pot, *.potx)|*.ppt; *.pptx; *.pot; *.potx|All files (*.*)|*.*", null);
        }

        public virtual string ChooseReadPPTX()
        {
            return ChooseRead("", FileUtils.POT, "PPT / PPTX / POT / POTX files (*.ppt, *.pptx, *.pot, *.potx)|*.ppt; *.pptx; *.pot; *.potx|All files (*.*)|*.*", null);
        }

        public virtual string ChooseReadCSV()
        {
            return ChooseRead("", "*.csv", "CSV files (*.csv)|*.csv|All files (*.*)|*.*", null);
        }

        public virtual string ChooseReadXML()
        {
            return ChooseRead("", "*.xml", "XML files (*.xml)|*.xml|All files (*.*)|*.*", null);
        }

        public virtual string ChooseReadTextsXlsx()
        {
            return ChooseRead(string.Empty, "*.xlsx", "XLSX files (*.xlsx)|*.xlsx|All files (*.*)|*.*", null);
        }

        public virtual string ChooseWriteXML()
        {
            return ChooseWrite("", ".xml", "XML files (*.xml)|*.xml|All files (*.*)|*.*", null);
        }

        public virtual string ChooseWritePDF(string recommendedName, string path)
        {
            return ChooseWrite(recommendedName, ".pdf", "PDF files (*.pdf)|*.pdf|All files (*.*)|*.*", path);
        }

        public virtual string ChooseWritePPTX(string recommendedName, string path)
        {
            return ChooseWrite(recommendedName, ".pptx", "PPTX files (*.pptx)|*.pptx|All files (*.*)|*.*", path);
        }

        /// <summary>
        /// Builds every argument from the bare extension. For "csv" the suggested file name is
        /// "CSV", the default extension is ".csv" and the filter is "CSV files (*.csv)|*.csv|All
        /// files (*.*)|*.*". A leading dot would give "..csv", and a null extension throws on
        /// ToUpper.
        /// </summary>
        public virtual string ChooseRead(string extension)
        {
            return ChooseRead(extension.ToUpper(), "." + extension, extension.ToUpper() + " files (*." + extension + ")|*." + extension + "|All files (*.*)|*.*", null);
        }

        /// <summary>
        /// Appends the extension to the suggested name, so ("report", "pdf") proposes "report.pdf"
        /// with default extension ".pdf" and a PDF filter followed by an all-files entry.
        /// </summary>
        public virtual string ChooseWrite(string recommendedName, string extension)
        {
            return ChooseWrite(recommendedName + "." + extension, "." + extension, extension.ToUpper() + " files (*." + extension + ")|*." + extension + "|All files (*.*)|*.*", null);
        }

        /// <summary>
        /// Shared by every open helper. The filter alternates a description and a pattern separated
        /// by '|', so each helper lists its own type first and "All files" second. InitialDirectory
        /// is set only when FileUtils.SafeDirectoryExists accepts folderPath, and every public read
        /// helper passes null here.
        /// </summary>
        private string ChooseRead(string fileName, string pattern, string filter, string folderPath)
        {
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.FileName = fileName;
            openFileDialog.DefaultExt = pattern;
            openFileDialog.Filter = filter;

            if (FileUtils.SafeDirectoryExists(folderPath))
            {
                openFileDialog.InitialDirectory = folderPath;
            }

            // ShowDialog returns a nullable bool. Both null and false count as cancellation and
            // give null.
            bool? result = openFileDialog.ShowDialog();
            if (result.HasValue && result.Value)
            {
                return openFileDialog.FileName;
            }
            return null;
        }

        /// <summary>
        /// Mirrors ChooseRead but uses a save dialog. ChooseWritePDF and ChooseWritePPTX forward a
        /// caller-supplied folder, and the other write helpers pass null.
        /// </summary>
        private string ChooseWrite(string fileName, string pattern, string filter, string folderPath)
        {
            Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog.FileName = fileName;
            saveFileDialog.DefaultExt = pattern;
            saveFileDialog.Filter = filter;

            if (FileUtils.SafeDirectoryExists(folderPath))
            {
                saveFileDialog.InitialDirectory = folderPath;
            }

            bool? result = saveFileDialog.ShowDialog();
            if (result.HasValue && result.Value)
            {
                return saveFileDialog.FileName;
            }
            return null;
        }
    }
}
