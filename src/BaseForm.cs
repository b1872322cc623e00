using System.Windows.Forms;

namespace talnenor
{
    /// <summary>
    /// Base of the main window.
    /// </summary>
    public class BaseForm : Form
    {
        /// <summary>
        /// When true, Program.Quit skips the confirmation prompt.
        /// </summary>
        public static bool _exitApplication = false;
    }
}
