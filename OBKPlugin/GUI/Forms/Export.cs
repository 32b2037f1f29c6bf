/*
 * A WinForms dialog built entirely in code. The constructor lists the product data languages, all
 * checked by default. The browse button fills the path box through a save dialog. The export
 * button passes the checked languages, the path box text and the BELRAVEL structure read from the
 * application to SimpleOexExport.SaveDocument. The dialog closes with OK only when that call
 * reports success.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Torrilix.Utilities.BRITETEC.BELRAVEL;
using Torrilix.Utilities.OEX;
using Application = OBKServer.Application;

namespace pelroLio.GUI.Forms
{
    /// <summary>
    /// Dialog der Aktion "startExport": Zieldatei und Sprachen wählen und den Warenkorb mit BELRAVEL-Kopf als OEX-Datei speichern.
    /// </summary>
    public class Export : Form
    {
        private Application application;
        private TextBox textFile = new TextBox();
        private CheckedListBox listLanguages = new CheckedListBox();

        public Export(Application application)
        {
            this.application = application;

            Text = "OEX Export";
            ClientSize = new System.Drawing.Size(420, 220);
            FormBorderStyle = FormBorderStyle.FixedDialog;

            textFile.SetBounds(12, 12, 310, 23);
            Button buttonBrowse = new Button { Text = "...", Bounds = new System.Drawing.Rectangle(330, 11, 78, 25) };
            buttonBrowse.Click += ButtonBrowse_Click;
            listLanguages.SetBounds(12, 44, 396, 130);
            // The result is cast to string[], so any other runtime type throws
            // InvalidCastException while the dialog is being built.
            foreach (string language in (string[])application.Locale.GetEffectiveProductDataLanguages())
            {
                listLanguages.Items.Add(language, true);
            }
            Button buttonExport = new Button { Text = "Export", Bounds = new System.Drawing.Rectangle(246, 184, 78, 25) };
            buttonExport.Click += ButtonExport_Click;
            // Setting DialogResult here closes the modal dialog with Cancel on click, with no
            // handler needed.
            Button buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new System.Drawing.Rectangle(330, 184, 78, 25) };

            Controls.AddRange(new Control[] { textFile, buttonBrowse, listLanguages, buttonExport, buttonCancel });
            AcceptButton = buttonExport;
            CancelButton = buttonCancel;
        }

        private void ButtonBrowse_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFile = new SaveFileDialog();
            saveFile.Filter = "OEX (*.oex)|*.oex";
            // The current path is the dialog's starting file name, so browsing again starts from
            // the earlier choice.
            saveFile.FileName = textFile.Text;
            if (saveFile.ShowDialog(this) == DialogResult.OK)
            {
                textFile.Text = saveFile.FileName;
            }
        }

        private void ButtonExport_Click(object sender, EventArgs e)
        {
            List<string> languages = new List<string>();
            // CheckedItems keeps list order, so languages are exported in the order shown.
            foreach (string language in listLanguages.CheckedItems)
            {
                languages.Add(language);
            }

            // The path comes straight from the text box, so a hand-typed path is used as is.
            // Setting DialogResult closes the modal form.
            if (new SimpleOexExport(application).SaveDocument(belravelStructure.Read(application), textFile.Text, languages))
            {
                DialogResult = DialogResult.OK;
            }
            else
            {
                // The dialog stays open so the path can be changed and the export tried again.
                MessageBox.Show(this, "The OEX file could not be written: " + textFile.Text, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
