using System;
using System.Drawing;
using System.Windows.Forms;

namespace QuaneLio {
    public partial class MessageForm : RoForm {
        public bool KeepAlive = true;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public MessageForm()
        {
            InitializeComponent();
            this.DialogResult = DialogResult.None;
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="p_message">Angezeigte Mitteilung</param>
        public MessageForm(string p_message)
        {
            InitializeComponent();
            this.DialogResult = DialogResult.None;
            setButtons("OK", 
                DialogResult.OK);
            prepareText(p_message);
        }
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="p_message">Angezeigte Mitteilung</param>
        /// <param name="p_title">Angezeigter Titel</param>
        public MessageForm(string p_message, string p_title)
        {
            InitializeComponent();
            this.DialogResult = DialogResult.None;
            this.TitlebarText = p_title;
            setButtons("OK",
                DialogResult.OK);
            prepareText(p_message);
        }
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="p_message">Angezeigte Mitteilung</param>
        /// <param name="p_title">Angezeigter Titel</param>
        /// <param name="p_location">Anzeigepunkt</param>
        public MessageForm(string p_message, string p_title, Point p_location)
        {
            InitializeComponent();
            this.DialogResult = DialogResult.None;
            this.StartPosition = FormStartPosition.Manual;
            this.Location = p_location;
            this.TitlebarText = p_title;
            setButtons("OK",
                DialogResult.OK);
            prepareText(p_message);
        }
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="p_message">Angezeigte Mitteilung</param>
        /// <param name="p_title">Angezeigter Titel</param>
        /// <param name="p_timeout">Timeout in ms</param>
        public MessageForm(string p_message, string p_title, int p_timeout)
        {
            InitializeComponent();
            this.DialogResult = DialogResult.None;
            this.TitlebarText = p_title;
            setButtons("OK",
                DialogResult.OK);
            prepareText(p_message);
            if (p_timeout > 0) {
                tmrTimeout.Interval = p_timeout;
                tmrTimeout.Start();
            }
        }
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="p_message">Angezeigte Mitteilung</param>
        /// <param name="p_title">Angezeigter Titel</param>
        /// <param name="p_location">Anzeigepunkt</param>
        /// <param name="p_timeout">Timeout in ms</param>
        public MessageForm(string p_message, string p_title, Point p_location, int p_timeout)
        {
            InitializeComponent();
            this.DialogResult = DialogResult.None;
            this.StartPosition = FormStartPosition.Manual;
            this.Location = p_location;
            this.TitlebarText = p_title;
            setButtons("OK",
                DialogResult.OK);
            prepareText(p_message);
            if (p_timeout > 0) {
                tmrTimeout.Interval = p_timeout;
                tmrTimeout.Start();
            }
        }
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="p_message">Angezeigte Mitteilung</param>
        /// <param name="p_title">Angezeigter Titel</param>
        /// <param name="p_buttonText">Beschriftung des Buttons darf nicht OK sein</param>
        public MessageForm(string p_message, string p_title, string p_buttonText)
        {
            InitializeComponent();
            this.DialogResult = DialogResult.None;
            this.TitlebarText = p_title;
            setButtons(p_buttonText,
                guessDialogresult(p_buttonText));
            prepareText(p_message);
        }
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="p_message">Angezeigte Mitteilung</param>
        /// <param name="p_title">Angezeigter Titel</param>
        /// <param name="p_buttonText">Beschriftung des Buttons darf nicht OK sein</param>
        /// <param name="p_dialogResult">Zugehöriges Dialogergebnis</param>
        public MessageForm(string p_message, string p_title, string p_buttonText, DialogResult p_dialogResult)
        {
            InitializeComponent();
            this.DialogResult = DialogResult.None;
            this.TitlebarText = p_title;
            setButtons(p_buttonText,
                p_dialogResult);
            prepareText(p_message);
        }
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="p_message">Angezeigte Mitteilung</param>
        /// <param name="p_title">Angezeigter Titel</param>
        /// <param name="p_button1Text">Beschriftung des ersten Buttons darf nicht OK sein</param>
        /// <param name="p_button2Text">Beschriftung des zweiten Buttons darf nicht OK sein</param>
        /// <param name="p_defaultButton">1 oder 2, legt den voreingestellten Default-Button fest</param>
        public MessageForm(string p_message, string p_title, string p_button1Text, string p_button2Text, int p_defaultButton)
        {
            InitializeComponent();
            this.DialogResult = DialogResult.None;
            this.TitlebarText = p_title;
            setButtons(p_button1Text,
                guessDialogresult(p_button1Text), p_button2Text,
                guessDialogresult(p_button2Text), p_defaultButton);
            prepareText(p_message);
        }
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="p_message">Angezeigte Mitteilung</param>
        /// <param name="p_title">Angezeigter Titel</param>
        /// <param name="p_button1Text">Beschriftung des ersten Buttons darf nicht OK sein</param>
        /// <param name="p_button2Text">Beschriftung des zweiten Buttons darf nicht OK sein</param>
        /// <param name="p_defaultButton">1 oder 2, legt den voreingestellten Default-Button fest</param>
        /// <param name="p_timeout">Timeout in ms</param>
        public MessageForm(string p_message, string p_title, string p_button1Text, string p_button2Text, int p_defaultButton, int p_timeout)
        {
            InitializeComponent();
            this.DialogResult = DialogResult.None;
            this.TitlebarText = p_title;
            setButtons(p_button1Text,
                guessDialogresult(p_button1Text), p_button2Text,
                guessDialogresult(p_button2Text), p_defaultButton);
            prepareText(p_message);
            if (p_timeout > 0) {
                tmrTimeout.Interval = p_timeout;
                tmrTimeout.Start();
            }
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="p_message">Angezeigte Mitteilung</param>
        /// <param name="p_title">Angezeigter Titel</param>
        /// <param name="p_button1Text">Beschriftung des ersten Buttons darf nicht OK sein</param>
        /// <param name="p_button1Result">zugehöriges Dialogergebnis</param>
        /// <param name="p_button2Text">Beschriftung des zweiten Buttons darf nicht OK sein</param>
        /// <param name="p_button2Result">zugehöriges Dialogergebnis</param>
        /// <param name="p_defaultButton">1 oder 2, legt den voreingestellten Default-Button fest</param>
        public MessageForm(string p_message, string p_title,
            string p_button1Text, DialogResult p_button1Result,
            string p_button2Text, DialogResult p_button2Result,
            int p_defaultButton)
        {
            InitializeComponent();
            this.DialogResult = DialogResult.None;
            this.TitlebarText = p_title;
            setButtons(p_button1Text, p_button1Result,
                p_button2Text, p_button2Result,
                p_defaultButton);
            prepareText(p_message);
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="p_message">Angezeigte Mitteilung</param>
        /// <param name="p_title">Angezeigter Titel</param>
        /// <param name="p_button1Text">Beschriftung des ersten Buttons darf nicht OK sein</param>
        /// <param name="p_button1Result">zugehöriges Dialogergebnis</param>
        /// <param name="p_button2Text">Beschriftung des zweiten Buttons darf nicht OK sein</param>
        /// <param name="p_button2Result">zugehöriges Dialogergebnis</param>
        /// <param name="p_defaultButton">1 oder 2, legt den voreingestellten Default-Button fest</param>
        /// <param name="p_location">Anzeigepunkt</param>
        public MessageForm(string p_message, string p_title,
            string p_button1Text, DialogResult p_button1Result,
            string p_button2Text, DialogResult p_button2Result,
            int p_defaultButton, Point p_location)
        {
            InitializeComponent();
            this.DialogResult = DialogResult.None;
            this.StartPosition = FormStartPosition.Manual;
            this.Location = p_location;
            this.TitlebarText = p_title;
            setButtons(p_button1Text, p_button1Result,
                p_button2Text, p_button2Result,
                p_defaultButton);
            prepareText(p_message);
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="p_message">Angezeigte Mitteilung</param>
        /// <param name="p_title">Angezeigter Titel</param>
        /// <param name="p_button1Text">Beschriftung des ersten Buttons darf nicht OK sein</param>
        /// <param name="p_button2Text">Beschriftung des zweiten Buttons darf nicht OK sein</param>
        /// <param name="p_button3Text">Beschriftung des dritten Buttons darf nicht OK sein</param>
        /// <param name="p_defaultButton">1, 2 oder 3, legt den voreingestellten Default-Button fest</param>
        public MessageForm(string p_message, string p_title,
            string p_button1Text, string p_button2Text, string p_button3Text,
            int p_defaultButton)
        {
            InitializeComponent();
            this.DialogResult = DialogResult.None;
            this.TitlebarText = p_title;
            setButtons(p_button1Text,
                guessDialogresult(p_button1Text), p_button2Text,
                guessDialogresult(p_button2Text), p_button3Text,
                guessDialogresult(p_button3Text), p_defaultButton);
            prepareText(p_message);
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="p_message">Angezeigte Mitteilung</param>
        /// <param name="p_title">Angezeigter Titel</param>
        /// <param name="p_button1Text">Beschriftung des ersten Buttons darf nicht OK sein</param>
        /// <param name="p_button1Result">zugehöriges Dialogergebnis</param>
        /// <param name="p_button2Text">Beschriftung des zweiten Buttons darf nicht OK sein</param>
        /// <param name="p_button2Result">zugehöriges Dialogergebnis</param>
        /// <param name="p_button3Text">Beschriftung des dritten Buttons darf nicht OK sein</param>
        /// <param name="p_button3Result">zugehöriges Dialogergebnis</param>
        /// <param name="p_defaultButton">1, 2 oder 3, legt den voreingestellten Default-Button fest</param>
        public MessageForm(string p_message, string p_title,
            string p_button1Text, DialogResult p_button1Result,
            string p_button2Text, DialogResult p_button2Result,
            string p_button3Text, DialogResult p_button3Result,
            int p_defaultButton)
        {
            InitializeComponent();
            this.DialogResult = DialogResult.None;
            this.TitlebarText = p_title;
            this.TitlebarText = p_title;
            setButtons(p_button1Text, p_button1Result,
                p_button2Text, p_button2Result,
                p_button3Text, p_button3Result,
                p_defaultButton);
            prepareText(p_message);
        }

        /// <summary>
        /// Stellt genau 1 Button ein, anzeigbarer Text, angezeigter Titel
        /// </summary>
        /// <param name="p_button1Text">Beschriftung des ersten Buttons</param>
        private void setButtons(string p_button1Text,
            DialogResult p_button1Result)
        {
            btn1.Text = p_button1Text;
            btn1.DialogResult = p_button1Result;
            setButtonPositions(1);
            setDefaultButton(1);
        }

        /// <summary>
        /// Stellt genau 2 Buttons ein, anzeigbarer Text, angezeigter Titel
        /// </summary>
        /// <param name="p_button1Text">Beschriftung des ersten Buttons</param>
        /// <param name="p_button2Text">Beschriftung des zweiten Buttons</param>
        /// <param name="p_defaultButton">1 oder 2</param>
        private void setButtons(string p_button1Text,
            DialogResult p_button1Result,
            string p_button2Text,
            DialogResult p_button2Result,
            int p_defaultButton)
        {
            btn1.Text = p_button1Text;
            btn1.DialogResult = p_button1Result;
            btn2.Text = p_button2Text;
            btn2.DialogResult = p_button2Result;
            setButtonPositions(2);
            setDefaultButton(p_defaultButton);
        }

        /// <summary>
        /// Zeigt genau 3 Buttons an, anzeigbarer Text, angezeigter Titel
        /// </summary>
        /// <param name="p_button1Text">Beschriftung des ersten Buttons</param>
        /// <param name="p_button2Text">Beschriftung des zweiten Buttons</param>
        /// <param name="p_button3Text">Beschriftung des dritten Buttons</param>
        /// <param name="p_defaultButton">1, 2 oder 3</param>
        private void setButtons(string p_button1Text,
            DialogResult p_button1Result,
            string p_button2Text,
            DialogResult p_button2Result,
            string p_button3Text,
            DialogResult p_button3Result,
            int p_defaultButton)
        {
            btn1.Text = p_button1Text;
            btn1.DialogResult = p_button1Result;
            btn2.Text = p_button2Text;
            btn2.DialogResult = p_button2Result;
            btn3.Text = p_button3Text;
            btn3.DialogResult = p_button3Result;
            setButtonPositions(3);
            setDefaultButton(p_defaultButton);
        }

        /// <summary>
        /// Button-Positionen dynamisch entsprechend der Fensterbreite an die gewünschte Anzahl Buttons anpassen
        /// </summary>
        /// <param name="p_numerOfButtons">Anzahl der anzuzeigenden Buttons</param>
        private void setButtonPositions(int p_numerOfButtons)
        {
            int k = 10; //Abstand zwischen den Buttons
            switch (p_numerOfButtons) {
                case 1: //Warning
                    buttonRowWidth = btn1.Width;
                    btn1.Left = (this.Width / 2) - (btn1.Width / 2);
                    this.CancelButton = btn1;
                    break;
                case 2: //Information und Konfirmation
                    buttonRowWidth = btn1.Width + k + btn2.Width;
                    btn1.Left = (this.Width / 2) - btn1.Width - (k / 2);
                    btn2.Left = (this.Width / 2) + (k / 2);
                    btn2.Visible = true;
                    break;
                case 3:
                    buttonRowWidth = btn1.Width + 2 * k + btn2.Width + btn3.Width;
                    btn1.Left = (this.Width / 2) - btn1.Width - k - (btn2.Width / 2) + 20;
                    btn2.Left = (this.Width / 2) - (btn2.Width / 2) + 20;
                    btn3.Left = (this.Width / 2) + (btn2.Width / 2) + k + 20;
                    btn2.Visible = true;
                    btn3.Visible = true;
                    break;
            }
        }

        /// <summary>
        /// Default-Button der Box festlegen
        /// </summary>
        /// <param name="p_defaultButton">1-3, gemäß der Reihenfolge der Buttons</param>
        private void setDefaultButton(int p_defaultButton)
        {
            switch (p_defaultButton) {
                case 1:
                    this.AcceptButton = btn1;
                    btn1.Focus();
                    btn1.Select();
                    btn1.Refresh();
                    break;
                case 2:
                    this.AcceptButton = btn2;
                    btn2.Focus();
                    btn2.Select();
                    btn2.Refresh();
                    break;
                case 3:
                    this.AcceptButton = btn3;
                    btn3.Focus();
                    btn3.Select();
                    btn3.Refresh();
                    break;
            }
        }

        /// <summary>
        /// Ermittelt das Dialogergebnis anhand der Buttonbeschriftung.<br />
        /// Das kann gebraucht werden, wenn die MessateForm-Methode keine
        /// DialogResults für die Buttons liefert, weil die Argumente falsch sind
        /// (Buttontext statt Id)
        /// </summary>
        private DialogResult guessDialogresult(string p_buttonText)
        {
            string buttonText = p_buttonText.ToUpper();
            DialogResult result = DialogResult.None;
            switch (buttonText) {
                case "OK":
                    result = DialogResult.OK;
                    break;
                case "YES":
                    result = DialogResult.Yes;
                    break;
                case "NO":
                    result = DialogResult.No;
                    break;
                case "CANCEL":
                    result = DialogResult.Cancel;
                    break;
                case "IGNORE":
                    result = DialogResult.Ignore;
                    break;
                case "ABORT":
                    result = DialogResult.Abort;
                    break;
                case "RETRY":
                    result = DialogResult.Retry;
                    break;
                default:
                    result = DialogResult.OK;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Berechnet anhand des gegebenen Textes die Messagebox-Abmessungen und platziert den Text.
        /// </summary>
        /// <param name="p_text">Mitteilung</param>
        private void prepareText(string p_text)
        {
            if (p_text == null) { return; }
            p_text = p_text.ReplaceLineEndings();
            txbMessage.Text = p_text;

            int msgHeight = TextRenderer.MeasureText(txbMessage.Text, this.Font).Height;
            string[] msgLines = p_text.Split(Environment.NewLine);
            int linesOfText = msgLines.Length;
            if (linesOfText > 1) {
                //linesOfText * Font.Height bringt schlechtes Resultat, deshalb so:
                this.Height += linesOfText * txbMessage.Font.Height;
            }
            if (p_text.Length > 400) {
                txbMessage.ScrollBars = RichTextBoxScrollBars.Vertical;
            }
            int textWidth = TextRenderer.MeasureText(this.TitlebarText, txbMessage.Font).Width;
            int max = 0;
            foreach (string line in msgLines) {
                max = TextRenderer.MeasureText(line, txbMessage.Font).Width;
                if (max > textWidth) { textWidth = max; }
            }
            int wantedWidth = 0;
            if (this.buttonRowWidth > textWidth) {
                wantedWidth = this.buttonRowWidth + 75;
            } else {
                wantedWidth = textWidth + 25;
            }
            this.Width = Math.Min(560, wantedWidth);
            if (textWidth > 300 && textWidth > this.buttonRowWidth) {
                txbMessage.SelectionAlignment = HorizontalAlignment.Left;
            } else {
                //Zentrieren des Textes in txbMessage
                txbMessage.SelectAll();
                txbMessage.SelectionAlignment = HorizontalAlignment.Center;
                txbMessage.DeselectAll();
            }
        }

        /// <summary>
        /// Clickevent für den ersten Button
        /// Durch den Druck auf einen der drei Buttons innerhalb der MessageForm
        /// wird diese geschlossen. Es ist vorgesehen, dass die Buttons nur in der
        /// Kombinationen OK, OKCancel, YesNo, YesNoCancel erscheinen
        /// Alternativ kann auch generisch verfahren werden, da die Reihenfolge
        /// der Buttons immer die gleiche ist (variable Anzeige, Results[]).
        /// </summary>
        private void Btn1Click(object sender, EventArgs e)
        {
            KeepAlive = false;
            this.DialogResult = btn1.DialogResult;
            this.Close();
        }

        /// <summary>
        /// Clickevent für den zweiten Button, siehe Btn1Click
        /// </summary>
        private void Btn2Click(object sender, EventArgs e)
        {
            KeepAlive = false;
            this.DialogResult = btn2.DialogResult;
            this.Close();
        }

        /// <summary>
        /// Clickevent für den dritten Button, siehe Btn1Click
        /// </summary>
        private void Btn3Click(object sender, EventArgs e)
        {
            KeepAlive = false;
            this.DialogResult = btn3.DialogResult;
            this.Close();
        }

        /// <summary>
        /// Merkt sich den Beginn eines Ziehvorgangs
        /// </summary>
        private void TxbTitleMouseDown(object sender, MouseEventArgs e)
        {
            mouseDown = true;
            lastMouseLocation = e.Location;
        }

        private void PxbResizeMouseUp(object sender, MouseEventArgs e)
        {
            mouseDown = false;
        }


        /// <summary>
        /// Die olle Clipboard-Routine.
        /// </summary>
        private void btnCopy_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(txbMessage.Text);
        }

        /// <summary>
        /// Wird getriggert, wenn das in Message angegebene Zeitlimit
        /// verrissen ist.
        /// </summary>
        private void tmrTimeout_Tick(object sender, EventArgs e)
        {
            tmrTimeout.Stop();
            //hier den richtigen Button klicken! Wir haben leider keine Ahnung, welcher es ist
            if (this.AcceptButton == btn1) { Btn1Click(null, null); }
            if (this.AcceptButton == btn2) { Btn2Click(null, null); }
            if (this.AcceptButton == btn3) { Btn3Click(null, null); }
        }

        private void txbMessage_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(e.LinkText) { UseShellExecute = true });
        }

        private void MessageForm_MouseEnter(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Hand;
        }

        private void MessageForm_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Default;
        }

        private void MessageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = KeepAlive;
        }
    }
}
