using System.Windows.Forms;

namespace Ralsano.ClarinetService
{
    /// <summary>
    /// Turns the "KEY#Default text" form of the program's texts into the text shown.
    /// </summary>
    public class Translator
    {
        /// <summary>
        /// The text after the first '#'; a text without one is returned as it is.
        /// </summary>
        public string Translate(string text)
        {
            if (text == null)
            {
                return null;
            }
            int separator = text.IndexOf('#');
            return separator < 0 ? text : text.Substring(separator + 1);
        }

        /// <summary>
        /// Translates the control's text and those of all the controls it holds.
        /// </summary>
        public void Translate(Control control)
        {
            control.Text = Translate(control.Text);
            foreach (Control child in control.Controls)
            {
                Translate(child);
            }
        }
    }
}
