using System.Windows.Forms;

namespace talnenor
{
    /// <summary>
    /// Double-buffered ListView, so that owner drawing does not flicker.
    /// </summary>
    public class TorlariaView : ListView
    {
        public TorlariaView()
        {
            this.DoubleBuffered = true;
        }
    }
}
