/*
 * Builds two small modal dialogs in code. The log-on form gives true only when the user presses OK
 * with an e-mail that is not blank after trimming. The confirmation asks Yes or No for one
 * product's activation period.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Calvirix.Util
{
    /// <summary>
    /// Asks for the e-mail and password of the user's licence account; the e-mail starts with
    /// the saved one.
    /// </summary>
    public static class AppUserLogin
    {
        public static bool GetLogin(out string email, out string pwd)
        {
            using (var form = new Form { Text = "License Log On", FormBorderStyle = FormBorderStyle.FixedDialog, MaximizeBox = false,
                MinimizeBox = false, StartPosition = FormStartPosition.CenterScreen, ClientSize = new Size(330, 115) })
            {
                // Filled from the saved setting, so a repeat log-on only needs the password.
                var txtEmail = new TextBox { Location = new Point(90, 12), Width = 228, Text = Properties.Settings.Default.Email };
                var txtPwd = new TextBox { Location = new Point(90, 44), Width = 228, UseSystemPasswordChar = true };
                var btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(162, 80) };
                var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(243, 80) };
                form.Controls.AddRange(new Control[] {
                    new Label { Text = "E-mail:", Location = new Point(12, 15), AutoSize = true }, txtEmail,
                    new Label { Text = "Password:", Location = new Point(12, 47), AutoSize = true }, txtPwd, btnOK, btnCancel });
                // Enter presses OK and Esc presses Cancel; each button's DialogResult closes the
                // form with that result, which ShowDialog returns.
                form.AcceptButton = btnOK;
                form.CancelButton = btnCancel;
                bool ok = form.ShowDialog() == DialogResult.OK;
                // Both outputs are set even after Cancel, so callers must go by the return value.
                // An e-mail of only spaces trims to empty and gives false. The password is kept as
                // typed.
                email = txtEmail.Text.Trim();
                pwd = txtPwd.Text;
                return ok && email.Length > 0;
            }
        }
    }

    public static class AppActivationConfirmation
    {
        public static bool Confirm(CalvirixProductKind kind, DateTime StartDate, DateTime EndDate)
        {
            // Both dates show in the current culture's short date pattern.
            return MessageBox.Show("Activate " + CalvirixProduct.Name(kind) + " on this PC for " + StartDate.ToString("d") + " - " +
                EndDate.ToString("d") + "?", "License", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }
    }
}
