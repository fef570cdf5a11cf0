// Stand-in for the Windows API Code Pack dialogs, which the package registry does not serve: only the members
// that CollectorPro calls. A file is picked through WPF's OpenFileDialog, a folder through WinForms' FolderBrowserDialog.
namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        Ok,
        Cancel,
    }

    public class CommonOpenFileDialog
    {
        public bool IsFolderPicker { get; set; }

        public string InitialDirectory { get; set; }

        public string FileName { get; private set; }

        public string DefaultExtension { get; set; }

        public string DefaultFileName { get; set; }

        public string Title { get; set; }

        public CommonFileDialogResult ShowDialog()
        {
            if (IsFolderPicker)
            {
                using (var dialog = new System.Windows.Forms.FolderBrowserDialog { SelectedPath = InitialDirectory, Description = Title })
                {
                    if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK) return CommonFileDialogResult.Cancel;
                    FileName = dialog.SelectedPath;
                    return CommonFileDialogResult.Ok;
                }
            }
            // CheckFileExists is off, so that a new file name (a snapshot) can be typed.
            var fileDialog = new Microsoft.Win32.OpenFileDialog
            {
                CheckFileExists = false,
                InitialDirectory = InitialDirectory,
                FileName = DefaultFileName,
                DefaultExt = DefaultExtension,
                Title = Title,
            };
            if (fileDialog.ShowDialog() != true) return CommonFileDialogResult.Cancel;
            FileName = fileDialog.FileName;
            return CommonFileDialogResult.Ok;
        }
    }
}
