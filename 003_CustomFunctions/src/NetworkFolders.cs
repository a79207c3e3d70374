using System.Windows.Forms;

namespace CustomFunctions
{
    public static class NetworkFolders
    {
        /// <summary>
        /// Lets the user pick a folder, such as one on a network share; "" when cancelled.
        /// </summary>
        public static string GetNetworkFolder()
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.Description = "Choose a network folder";
                dialog.ShowNewFolderButton = false;
                return (dialog.ShowDialog() == DialogResult.OK) ? dialog.SelectedPath : "";
            }
        }
    }
}
